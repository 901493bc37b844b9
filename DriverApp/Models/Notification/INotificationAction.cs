/*
 * An empty marker interface that types the actions passed to the notification action handler.
 */
namespace DriverApp.Models.Notification
{
    public interface INotificationAction
    {
    }
}
