/*
 * Marker action with no data that asks for the planning screen.
 */
namespace DriverApp.Models.Notification
{
    public class OpenPlanning : INotificationAction
    {
    }
}
