/*
 * Message carrying a comment's text and the optional id of its user.
 */
namespace DriverApp.Services.Api.Dto
{
using System;

    public class MessageModelComment : MessageModel<CommentModel>
    {
    }

    public class CommentModel
    {
        public string Text { get; set; }

        public Guid? UserId { get; set; }
    }
}
