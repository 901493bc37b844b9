/*
 * Exposes the CollectionChanged event of a MarshalingObservableCollection as an observable of
 * NotifyCollectionChangedEventArgs.
 */
using System;
using System.Collections.Specialized;
using System.Reactive.Linq;

namespace Xamarin.Forms
{
    #pragma warning disable
    public class RxMarshalingObservableCollectionEvents
    {
        private readonly MarshalingObservableCollection _data;

        public RxMarshalingObservableCollectionEvents(MarshalingObservableCollection data) {
            this._data = data;
        }

        public IObservable<NotifyCollectionChangedEventArgs> CollectionChanged
        {
            get
            {
                // Each change raised by the collection becomes one element. Subscribing hooks the
                // event, disposing unhooks it, and the sequence never completes on its own.
                return Observable.FromEvent<NotifyCollectionChangedEventHandler, NotifyCollectionChangedEventArgs>(
                    eventHandler => (sender, e) => eventHandler(e),
                    x => _data.CollectionChanged += x,
                    x => _data.CollectionChanged -= x);
            }
        }
    }
    #pragma warning restore
}
