/*
 * Turns three events of a shell controller into observables: flyout item changes, item collection
 * changes and structure changes. Each property wraps one event with Observable.FromEvent, so the
 * controller is hooked only while a subscription is live. All three use the controller passed to
 * the constructor, and none of the streams carries the sender.
 */
using System;
using System.Collections.Specialized;
using System.Reactive.Linq;

namespace Xamarin.Forms
{
    #pragma warning disable
    public class RxIShellControllerEvents
    {
        private readonly IShellController _data;

        public RxIShellControllerEvents(IShellController data) {
            this._data = data;
        }

        public IObservable<EventArgs> FlyoutItemsChanged
        {
            get
            {
                return Observable.FromEvent<EventHandler, EventArgs>(
                    eventHandler => (sender, e) => eventHandler(e),
                    x => _data.FlyoutItemsChanged += x,
                    x => _data.FlyoutItemsChanged -= x);
            }
        }

        public IObservable<NotifyCollectionChangedEventArgs> ItemsCollectionChanged
        {
            get
            {
                // Collection-change arguments arrive unchanged, so observers can read the action
                // and the changed items directly.
                return Observable.FromEvent<NotifyCollectionChangedEventHandler, NotifyCollectionChangedEventArgs>(
                    eventHandler => (sender, e) => eventHandler(e),
                    x => _data.ItemsCollectionChanged += x,
                    x => _data.ItemsCollectionChanged -= x);
            }
        }

        public IObservable<EventArgs> StructureChanged
        {
            get
            {
                return Observable.FromEvent<EventHandler, EventArgs>(
                    eventHandler => (sender, e) => eventHandler(e),
                    x => _data.StructureChanged += x,
                    x => _data.StructureChanged -= x);
            }
        }
    }
    #pragma warning restore
}
