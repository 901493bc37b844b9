/*
 * Message whose payload reports a finished activity with its answers, each pairing a question id
 * with a string value.
 */
namespace DriverApp.Services.Api.Dto
{
    public class MessageModelActivityDone : MessageModel<ActivityDone>
    {
    }

    public class ActivityDone
    {
        public System.Guid? ActivityId { get; set; }

        public System.Collections.Generic.IReadOnlyCollection<Answer> Answers { get; set; }
    }

    public class Answer
    {
        public string QuestionId { get; set; }

        public string Value { get; set; }
    }
}
