/*
 * Exposes an ObservableCollection's CollectionChanged event as an observable of its event args.
 */
using System;
using System.Reactive.Linq;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace DriverApp.Extensions
{
    public static class ObservableCollectionExtensions
    {
        public static IObservable<NotifyCollectionChangedEventArgs> WhenCollectionChanged<T>(this ObservableCollection<T> source)
        {
            // The handler is attached on each Subscribe and detached when that subscription is
            // disposed. The sender is dropped, so only the args are emitted.
            return Observable.FromEvent<NotifyCollectionChangedEventHandler, NotifyCollectionChangedEventArgs>(
                handler => (sender, args) => handler(args),
                handler => source.CollectionChanged += handler,
                handler => source.CollectionChanged -= handler);
        }
    }
}
