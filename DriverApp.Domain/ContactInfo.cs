/*
 * Holds a contact name and phone number as plain strings, with no validation.
 */
namespace DriverApp.Domain
{
    public class ContactInfo
    {
        public string Name { get; set; }
        public string Phonenumber { get; set; }
    }
}
