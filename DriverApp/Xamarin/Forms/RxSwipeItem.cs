/*
 * Wraps a SwipeItem so Invoked can be consumed as an IObservable, on top of the menu-item
 * observables inherited from the base wrapper built on the same item.
 */
using System;
using System.Linq.Expressions;

namespace Xamarin.Forms
{
    public class RxSwipeItemEvents : RxMenuItemEvents
    {
        private readonly SwipeItem _data;

        public RxSwipeItemEvents(SwipeItem data)
            : base(data)
        {
            _data = data;
        }
        
            public IObservable<EventArgs> Invoked {
                get
                {
    // The sender is dropped, so to know which item fired, keep a reference to the wrapped
    // SwipeItem.
    return System.Reactive.Linq.Observable.FromEvent<System.EventHandler<EventArgs>, EventArgs>(
    eventHandler => (sender, e) => eventHandler(e),
    x => _data.Invoked += x,
    x => _data.Invoked -= x);
					}
			}
    }
}
