/*
 * Attachment kinds, with Unknown as the zero default.
 */
namespace DriverApp.Domain
{
    public enum DocumentType
    {
        Unknown,
        Photo
    }
}
