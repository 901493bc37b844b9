/*
 * Event that wraps the typed payload of a received notification; Data is set once and may be null.
 */
namespace DriverApp.Models.Notification
{
    public class NotificationReceivedEvent
    {
        public TypedNotificationDataBase Data { get; }

        public NotificationReceivedEvent(TypedNotificationDataBase data)
        {
            Data = data;
        }
    }
}
