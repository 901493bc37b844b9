/*
 * Wraps popup navigation and popup platform events as observables. The two Events() overloads
 * choose a wrapper by the type they extend. Each property converts one event with
 * Observable.FromEvent, adding a handler when subscribed and removing it when the subscription is
 * disposed.
 */
using System;
using System.Reactive.Linq;
using Rg.Plugins.Popup.Events;

namespace Rg.Plugins.Popup.Contracts
{
    public static class EventExtensions
    {
        public static RxIPopupNavigationEvents Events(this IPopupNavigation item)
        {
            return new RxIPopupNavigationEvents(item);
        }

        public static RxIPopupPlatformEvents Events(this IPopupPlatform item)
        {
            return new RxIPopupPlatformEvents(item);
        }
    }

    /// <summary>
    /// Holds the navigation instance; its four properties convert the push and pop events, all of
    /// which carry PopupNavigationEventArgs.
    /// </summary>
    public class RxIPopupNavigationEvents
    {
        readonly IPopupNavigation _data;

        public RxIPopupNavigationEvents(IPopupNavigation data)
        {
            _data = data;
        }

        /// <summary>
        /// Like the other three, this adapter ignores the sender and passes only e to the observer,
        /// so subscribers cannot tell which object raised the event.
        /// </summary>
        public IObservable<PopupNavigationEventArgs> Popped => Observable.FromEvent<EventHandler<PopupNavigationEventArgs>, PopupNavigationEventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.Popped += x,
            x => _data.Popped -= x);

        public IObservable<PopupNavigationEventArgs> Popping => Observable.FromEvent<EventHandler<PopupNavigationEventArgs>, PopupNavigationEventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.Popping += x,
            x => _data.Popping -= x);

        public IObservable<PopupNavigationEventArgs> Pushed => Observable.FromEvent<EventHandler<PopupNavigationEventArgs>, PopupNavigationEventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.Pushed += x,
            x => _data.Pushed -= x);

        public IObservable<PopupNavigationEventArgs> Pushing => Observable.FromEvent<EventHandler<PopupNavigationEventArgs>, PopupNavigationEventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.Pushing += x,
            x => _data.Pushing -= x);
    }

    /// <summary>
    /// Wraps the platform's OnInitialized event, a plain EventHandler, so observers receive bare
    /// EventArgs.
    /// </summary>
    public class RxIPopupPlatformEvents
    {
        readonly IPopupPlatform _data;

        public RxIPopupPlatformEvents(IPopupPlatform data)
        {
            _data = data;
        }

        public IObservable<EventArgs> OnInitialized => Observable.FromEvent<EventHandler, EventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.OnInitialized += x,
            x => _data.OnInitialized -= x);
    }
}
