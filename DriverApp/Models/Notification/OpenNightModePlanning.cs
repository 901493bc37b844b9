/*
 * Marker action with no data that asks for the night-mode planning screen.
 */
namespace DriverApp.Models.Notification
{
    public class OpenNightModePlanning : INotificationAction
    {
    }
}
