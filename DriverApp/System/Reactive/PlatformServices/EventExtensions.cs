/*
 * Exposes Rx platform-service events as observables: host resuming and suspending, and system
 * clock changes. Instances reach them through Events() extension methods, and the static host
 * lifecycle service through properties of a static class. Each stream adds its handler to the
 * source event on subscription and removes it on disposal, forwarding only the event args. A
 * wrapper holds only a reference to its source, so creating one attaches nothing.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.PlatformServices;

namespace System.Reactive.PlatformServices
{
    public static class EventExtensions
    {
        public static RxIHostLifecycleNotificationsEvents Events(this IHostLifecycleNotifications item) => new RxIHostLifecycleNotificationsEvents(item);
        public static RxINotifySystemClockChangedEvents Events(this INotifySystemClockChanged item) => new RxINotifySystemClockChangedEvents(item);
        public static RxPeriodicTimerSystemClockMonitorEvents Events(this PeriodicTimerSystemClockMonitor item) => new RxPeriodicTimerSystemClockMonitorEvents(item);
    }

    public class RxIHostLifecycleNotificationsEvents
    {
        private readonly IHostLifecycleNotifications _data;

        public RxIHostLifecycleNotificationsEvents(IHostLifecycleNotifications data)
        {
            _data = data;
        }

        /// <summary>
        /// The conversion lambda discards the sender, so a subscriber that needs to know which host
        /// raised the event must keep that reference itself.
        /// </summary>
        public IObservable<HostResumingEventArgs> Resuming => Observable.FromEvent<EventHandler<HostResumingEventArgs>, HostResumingEventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.Resuming += x,
            x => _data.Resuming -= x);

        public IObservable<HostSuspendingEventArgs> Suspending => Observable.FromEvent<EventHandler<HostSuspendingEventArgs>, HostSuspendingEventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.Suspending += x,
            x => _data.Suspending -= x);
    }

    public class RxINotifySystemClockChangedEvents
    {
        private readonly INotifySystemClockChanged _data;

        public RxINotifySystemClockChangedEvents(INotifySystemClockChanged data)
        {
            _data = data;
        }

        /// <summary>
        /// Subscribing hooks SystemClockChanged on the wrapped instance and disposing unhooks it. A
        /// subscription that is never disposed keeps the handler, and whatever it captures,
        /// reachable from the source.
        /// </summary>
        public IObservable<SystemClockChangedEventArgs> SystemClockChanged => Observable.FromEvent<EventHandler<SystemClockChangedEventArgs>, SystemClockChangedEventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.SystemClockChanged += x,
            x => _data.SystemClockChanged -= x);
    }

    public class RxPeriodicTimerSystemClockMonitorEvents
    {
        private readonly PeriodicTimerSystemClockMonitor _data;

        public RxPeriodicTimerSystemClockMonitorEvents(PeriodicTimerSystemClockMonitor data)
        {
            _data = data;
        }

        public IObservable<SystemClockChangedEventArgs> SystemClockChanged => Observable.FromEvent<EventHandler<SystemClockChangedEventArgs>, SystemClockChangedEventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.SystemClockChanged += x,
            x => _data.SystemClockChanged -= x);
    }
}

namespace System.Reactive.PlatformServices
{
    public static class Events
    {
        /// <summary>
        /// These streams attach to a static event, so a subscription that is never disposed keeps
        /// its observer referenced for the life of the process.
        /// </summary>
        public static IObservable<HostResumingEventArgs> HostLifecycleServiceResuming => Observable.FromEvent<EventHandler<HostResumingEventArgs>, HostResumingEventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => HostLifecycleService.Resuming += x,
            x => HostLifecycleService.Resuming -= x);

        public static IObservable<HostSuspendingEventArgs> HostLifecycleServiceSuspending => Observable.FromEvent<EventHandler<HostSuspendingEventArgs>, HostSuspendingEventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => HostLifecycleService.Suspending += x,
            x => HostLifecycleService.Suspending -= x);
    }
}
