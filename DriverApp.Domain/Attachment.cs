/*
 * Describes one stored file by its client-side name, content type, size in bytes, creation time,
 * document id and kind; it has no logic.
 */
using System;

namespace DriverApp.Domain
{
    public class Attachment
    {
        public string ClientFileName { get; set; }
        public string ContentType { get; set; }
        public DateTime CreatedAt { get; set; }
        public Guid DocumentId { get; set; }
        public DocumentType DocumentType { get; set; }
        public long FileSizeInBytes { get; set; }
    }
}
