/*
 * Exposes a carousel view's current-item and position changes as observables, adding them to what
 * the items-view wrapper provides. Handlers live only as long as their subscriptions.
 */
using System;
using System.Reactive.Linq;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public class RxCarouselViewEvents : RxItemsViewEvents
    {
        readonly CarouselView _data;
        public RxCarouselViewEvents(CarouselView data) : base(data)
        {
            _data = data;
        }


        /// <summary>
        /// No ObserveOn is applied here, so each value is pushed synchronously on the thread that
        /// raises the event, one per change.
        /// </summary>
        public IObservable<CurrentItemChangedEventArgs> CurrentItemChanged => Observable.FromEvent<EventHandler<CurrentItemChangedEventArgs>, CurrentItemChangedEventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.CurrentItemChanged += x,
            x => _data.CurrentItemChanged -= x);


        public IObservable<PositionChangedEventArgs> PositionChanged => Observable.FromEvent<EventHandler<PositionChangedEventArgs>, PositionChangedEventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.PositionChanged += x,
            x => _data.PositionChanged -= x);
    }

}
