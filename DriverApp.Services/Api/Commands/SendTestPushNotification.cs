/*
 * Command with a single flag marking a test push notification as priority.
 */
namespace DriverApp.Services.Api.Commands
{
    public class SendTestPushNotification
    {
        public bool IsPriority { get; set; }
    }
}
