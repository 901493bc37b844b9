/*
 * Holds a single value, the Guid of a comment.
 */
namespace DriverApp.Services.Api.Dto
{
using System;

    public class NoteLocation
    {
        public Guid CommentId { get; set; }
    }
}
