/*
 * A disposable source that publishes each received notification as an observable event.
 */
using System;
using DriverApp.Models.Notification;

namespace DriverApp.Services.Interfaces
{
    public interface INotificationEvents : IDisposable
    {
        IObservable<NotificationReceivedEvent> NotificationReceived { get; }
    }
}
