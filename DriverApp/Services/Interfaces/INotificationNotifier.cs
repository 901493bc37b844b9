/*
 * Receives each typed notification payload that arrives.
 */
using DriverApp.Models.Notification;

namespace DriverApp.Services.Interfaces
{
    public interface INotificationNotifier
    {
        void OnNotificationReceived(TypedNotificationDataBase data);
    }
}
