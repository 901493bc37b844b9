/*
 * Turns the ListProxyChanged event of a search handler controller into an observable that yields
 * the arguments of each event.
 */
using System;
using System.Reactive.Linq;

namespace Xamarin.Forms
{
    #pragma warning disable
    public class RxISearchHandlerControllerEvents
    {
        private readonly ISearchHandlerController _data;

        public RxISearchHandlerControllerEvents(ISearchHandlerController data) {
            this._data = data;
        }

        public IObservable<ListProxyChangedEventArgs> ListProxyChanged
        {
            get
            {
                // Nothing is attached until someone subscribes, and disposing the subscription
                // detaches the handler. The sender is dropped, so observers see only the event
                // arguments.
                return Observable.FromEvent<EventHandler<ListProxyChangedEventArgs>, ListProxyChangedEventArgs>(
                    eventHandler => (sender, e) => eventHandler(e),
                    x => _data.ListProxyChanged += x,
                    x => _data.ListProxyChanged -= x);
            }
        }
    }
    #pragma warning restore
}
