/*
 * Message whose payload names the activity that has started.
 */
namespace DriverApp.Services.Api.Dto
{
    public class MessageModelActivityStarted : MessageModel<ActivityStarted>
    {
    }

    public class ActivityStarted
    {
        public System.Guid? ActivityId { get; set; }
    }
}
