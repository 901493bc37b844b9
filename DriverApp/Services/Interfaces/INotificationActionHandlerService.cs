/*
 * Handles one notification action asynchronously; actions are typed only by the marker interface.
 */
using System.Threading.Tasks;
using DriverApp.Models.Notification;

namespace DriverApp.Services.Interfaces
{
    public interface INotificationActionHandlerService
    {
        Task HandleNotificationAction(INotificationAction action);
    }
}
