/*
 * Chooses a data template for each attachment list row from its ItemType. Image, note and header
 * rows each get their own template property, and any other type falls back to DefaultTemplate.
 */
using Xamarin.Forms;

namespace DriverApp.Models.Attachment
{
    public class PlanningAttachmentTemplateSelector : DataTemplateSelector
    {
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Every item given to this selector must be an AttachmentListItem, since the switch
            // reads ItemType from the result of this cast.
            var attachmentListItem = item as AttachmentListItem;

            switch (attachmentListItem.ItemType)
            {
                case AttachmentListItemType.Image:
                    return ImageTemplate;
                case AttachmentListItemType.Note:
                    return NoteTemplate;
                case AttachmentListItemType.Header:
                    return HeaderTemplate;
                // Any ItemType without its own case above uses DefaultTemplate.
                default:
                    return DefaultTemplate;
            }
        }

        public DataTemplate DefaultTemplate { get; set; }

        public DataTemplate HeaderTemplate { get; set; }

        public DataTemplate ImageTemplate { get; set; }

        public DataTemplate NoteTemplate { get; set; }
    }
}
