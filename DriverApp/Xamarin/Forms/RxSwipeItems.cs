/*
 * Wraps a SwipeItems collection so CollectionChanged can be consumed as an IObservable of
 * NotifyCollectionChangedEventArgs, in addition to the element observables from the base wrapper
 * that receives the same collection.
 */
using System;
using System.Collections.Specialized;
using System.Linq.Expressions;
using System.Collections.Specialized;

namespace Xamarin.Forms
{
    public class RxSwipeItemsEvents : RxElementEvents
    {
        private readonly SwipeItems _data;

        public RxSwipeItemsEvents(SwipeItems data)
            : base(data)
        {
            _data = data;
        }
        
            public IObservable<NotifyCollectionChangedEventArgs> CollectionChanged {
                get
                {
    // The event uses NotifyCollectionChangedEventHandler rather than EventHandler<T>, so that is
    // the delegate type FromEvent converts to; the sender is dropped.
    return System.Reactive.Linq.Observable.FromEvent<NotifyCollectionChangedEventHandler, NotifyCollectionChangedEventArgs>(
    eventHandler => (sender, e) => eventHandler(e),
    x => _data.CollectionChanged += x,
    x => _data.CollectionChanged -= x);
					}
			}
    }
}
