/*
 * Kinds of checklist value, which the checklist DTOs carry unchanged.
 */
namespace DriverApp.Domain
{
    public enum ChecklistItemType
    {
        Text,
        Number,
        Boolean,
        Email,
        Phone,
        Image,
        Options,
        LinkUrl,
        PhotoCollection
    }
}
