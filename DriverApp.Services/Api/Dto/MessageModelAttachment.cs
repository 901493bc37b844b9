/*
 * Message carrying a document attachment: its raw bytes, file name, content type, creation time,
 * document type and ids. The payload has its own OrderId besides the envelope's.
 */
namespace DriverApp.Services.Api.Dto
{
using System;

    using Domain;

    public class MessageModelAttachment : MessageModel<AttachmentModel>
    {
    }

    public class AttachmentModel
    {
        public string ContentType { get; set; }

        public DateTime CreatedAt { get; set; }

        public byte[] Document { get; set; }

        public string FileName { get; set; }

        public Guid OrderId { get; set; }

        public DocumentType Type { get; set; }

        public Guid DocumentId { get; set; }
    }
}
