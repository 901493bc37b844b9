/*
 * Exposes the ItemsCollectionChanged event of a shell item controller as an observable of
 * collection-change arguments.
 */
using System;
using System.Collections.Specialized;
using System.Reactive.Linq;

namespace Xamarin.Forms
{
    #pragma warning disable
    public class RxIShellItemControllerEvents
    {
        private readonly IShellItemController _data;

        public RxIShellItemControllerEvents(IShellItemController data) {
            this._data = data;
        }

        public IObservable<NotifyCollectionChangedEventArgs> ItemsCollectionChanged
        {
            get
            {
                // Subscribing adds a handler to the controller's event, and disposing removes it.
                // The sender argument is discarded, so observers that need the controller must
                // keep their own reference to it.
                return Observable.FromEvent<NotifyCollectionChangedEventHandler, NotifyCollectionChangedEventArgs>(
                    eventHandler => (sender, e) => eventHandler(e),
                    x => _data.ItemsCollectionChanged += x,
                    x => _data.ItemsCollectionChanged -= x);
            }
        }
    }
    #pragma warning restore
}
