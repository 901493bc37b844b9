/*
 * The kinds of rows an attachment list can show, from header to note.
 */
namespace DriverApp.Models.Attachment
{
    public enum AttachmentListItemType
    {
        Default,
        Header,
        Image,
        Attachment,
        Note
    }
}
