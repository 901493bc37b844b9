/*
 * Holds one comment with its id, kind, creation time, author user name, identifier and text, as a
 * plain property bag.
 */
using System;

namespace DriverApp.Domain
{
    public class Comment
    {
        public Guid CommentId { get; set; }
        public CommentType CommentType { get; set; }
        public DateTime CreatedAt { get; set; }
        public string Identifier { get; set; }
        public string Text { get; set; }
        public string Username { get; set; }
    }
}
