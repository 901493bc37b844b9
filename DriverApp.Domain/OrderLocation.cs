/*
 * Combines a vehicle location with phone numbers, an email and free-text reason and explanation.
 */
namespace DriverApp.Domain
{
    public class OrderLocation
    {
        public string CellPhoneNumber { get; set; }
        public string Email { get; set; }
        public string Explanation { get; set; }
        public string PhoneNumber { get; set; }
        public string Reason { get; set; }
        public VehicleLocation VehicleLocation { get; set; }
    }
}
