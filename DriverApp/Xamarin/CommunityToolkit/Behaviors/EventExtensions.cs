/*
 * Wraps the MaxLengthReached event of the max-length behavior as an observable, reached through an
 * Events() extension. The base constructor receives the same behavior. Subscribing hooks the event
 * and disposing the subscription unhooks it.
 */
using System;
using Xamarin.Forms;
using System.Reactive.Linq;

namespace Xamarin.CommunityToolkit.Behaviors
{
    public static class EventExtensions
    {
        public static RxMaxLengthReachedBehaviorEvents Events(this MaxLengthReachedBehavior item) => new RxMaxLengthReachedBehaviorEvents(item);
    }

    public class RxMaxLengthReachedBehaviorEvents: RxBindableObjectEvents
    {
        private readonly MaxLengthReachedBehavior _data;

        public RxMaxLengthReachedBehaviorEvents(MaxLengthReachedBehavior data) : base(data)
        {
            _data = data;
        }

        public IObservable<MaxLengthReachedEventArgs> MaxLengthReached => Observable.FromEvent<EventHandler<MaxLengthReachedEventArgs>, MaxLengthReachedEventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.MaxLengthReached += x,
            x => _data.MaxLengthReached -= x);
    }
}
