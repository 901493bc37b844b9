/*
 * Bridges notification delivery to Rx subscribers. OnNotificationReceived wraps the data in an
 * event and pushes it through a single Subject exposed as NotificationReceived. Subscribers see
 * only events raised after they subscribe. Once disposed, the Subject throws
 * ObjectDisposedException on further OnNext calls.
 */
using System;
using System.Reactive.Subjects;
using DriverApp.Models.Notification;
using DriverApp.Services.Interfaces;

namespace DriverApp.Services.Implementations
{
    public class NotificationEvents : INotificationEvents, INotificationNotifier
    {
        private readonly Subject<NotificationReceivedEvent> _notificationReceived = new Subject<NotificationReceivedEvent>();


        public IObservable<NotificationReceivedEvent> NotificationReceived => _notificationReceived;

        public void Dispose()
        {
            _notificationReceived.Dispose();
        }

        public void OnNotificationReceived(TypedNotificationDataBase data)
        {
            _notificationReceived.OnNext(new NotificationReceivedEvent(data));
        }
    }
}
