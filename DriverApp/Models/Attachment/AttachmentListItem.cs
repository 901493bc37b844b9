/*
 * One row of an attachment list; ItemType decides which template the row is shown with, and the
 * other fields carry its document and display text.
 */
using System;

namespace DriverApp.Models.Attachment
{
    public class AttachmentListItem
    {
        public Guid DocumentId { get; set; }

        public string ImageUrl { get; set; }

        public AttachmentListItemType ItemType { get; set; }

        public string Note { get; set; }

        public string SubTitle { get; set; }

        public string Title { get; set; }

        public string Filename { get; set; }
    }
}
