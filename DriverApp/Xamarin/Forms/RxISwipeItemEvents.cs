/*
 * Turns the Invoked event of a swipe item into an observable. Subscribing attaches a handler,
 * disposing the subscription removes it, and each invocation pushes its event arguments to the
 * observer.
 */
using System;
using System.Reactive.Linq;

namespace Xamarin.Forms
{
    #pragma warning disable
    public class RxISwipeItemEvents
    {
        private readonly ISwipeItem _data;

        public RxISwipeItemEvents(ISwipeItem data) {
            this._data = data;
        }

        public IObservable<EventArgs> Invoked
        {
            get
            {
                return Observable.FromEvent<EventHandler<EventArgs>, EventArgs>(
                    eventHandler => (sender, e) => eventHandler(e),
                    x => _data.Invoked += x,
                    x => _data.Invoked -= x);
            }
        }
    }
    #pragma warning restore
}
