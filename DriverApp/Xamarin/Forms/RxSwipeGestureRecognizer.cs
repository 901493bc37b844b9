/*
 * Wraps a SwipeGestureRecognizer so its Swiped event can be consumed as an IObservable, in
 * addition to the element-level observables from the base wrapper, which is given the same
 * recognizer.
 */
using System;
using System.Linq.Expressions;

namespace Xamarin.Forms
{
    public class RxSwipeGestureRecognizerEvents : RxElementEvents
    {
        private readonly SwipeGestureRecognizer _data;

        public RxSwipeGestureRecognizerEvents(SwipeGestureRecognizer data)
            : base(data)
        {
            _data = data;
        }
        
            public IObservable<SwipedEventArgs> Swiped {
                get
                {
    // The handler is added to Swiped on Subscribe and removed on disposal; only the
    // SwipedEventArgs reach the observer.
    return System.Reactive.Linq.Observable.FromEvent<System.EventHandler<SwipedEventArgs>, SwipedEventArgs>(
    eventHandler => (sender, e) => eventHandler(e),
    x => _data.Swiped += x,
    x => _data.Swiped -= x);
					}
			}
    }
}
