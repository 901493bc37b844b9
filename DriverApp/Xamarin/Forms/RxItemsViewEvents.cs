/*
 * Extends RxVisualElementEvents with three item view events: reaching the remaining-items
 * threshold, scrolling and scroll-to requests. The same view is passed to the base constructor and
 * also kept in a field. Each property wraps one of the view's events with Observable.FromEvent.
 */
using System;
using System.Reactive.Linq;

namespace Xamarin.Forms
{
    #pragma warning disable
    public class RxItemsViewEvents : RxVisualElementEvents
    {
        private readonly ItemsView _data;

        public RxItemsViewEvents(ItemsView data) : base(data) {
            this._data = data;
        }

        public IObservable<EventArgs> RemainingItemsThresholdReached
        {
            get
            {
                // Each time the event fires, observers get one EventArgs element, and the stream
                // stays open until the subscription is disposed.
                return Observable.FromEvent<EventHandler, EventArgs>(
                    eventHandler => (sender, e) => eventHandler(e),
                    x => _data.RemainingItemsThresholdReached += x,
                    x => _data.RemainingItemsThresholdReached -= x);
            }
        }

        public IObservable<ItemsViewScrolledEventArgs> Scrolled
        {
            get
            {
                return Observable.FromEvent<EventHandler<ItemsViewScrolledEventArgs>, ItemsViewScrolledEventArgs>(
                    eventHandler => (sender, e) => eventHandler(e),
                    x => _data.Scrolled += x,
                    x => _data.Scrolled -= x);
            }
        }

        public IObservable<ScrollToRequestEventArgs> ScrollToRequested
        {
            get
            {
                return Observable.FromEvent<EventHandler<ScrollToRequestEventArgs>, ScrollToRequestEventArgs>(
                    eventHandler => (sender, e) => eventHandler(e),
                    x => _data.ScrollToRequested += x,
                    x => _data.ScrollToRequested -= x);
            }
        }
    }
    #pragma warning restore
}
