/*
 * Wraps a SwipeView so its open and close requests and its swipe lifecycle events can each be
 * consumed as an IObservable. The layout wrapper base receives the same view. Every property works
 * the same way: each read builds a new observable whose handler is attached to the view's event on
 * Subscribe and detached when the subscription is disposed. Only the event arguments are
 * delivered; the sender is discarded.
 */
using System;
using System.Linq.Expressions;

namespace Xamarin.Forms
{
    public class RxSwipeViewEvents : RxLayoutEvents
    {
        private readonly SwipeView _data;

        public RxSwipeViewEvents(SwipeView data)
            : base(data)
        {
            _data = data;
        }
        
            public IObservable<CloseRequestedEventArgs> CloseRequested {
                get
                {
    // Delivers CloseRequestedEventArgs; an observer that needs the view must use the instance it
    // wrapped.
    return System.Reactive.Linq.Observable.FromEvent<System.EventHandler<CloseRequestedEventArgs>, CloseRequestedEventArgs>(
    eventHandler => (sender, e) => eventHandler(e),
    x => _data.CloseRequested += x,
    x => _data.CloseRequested -= x);
					}
			} 
        
            public IObservable<OpenRequestedEventArgs> OpenRequested {
                get
                {
    // Delivers OpenRequestedEventArgs from OpenRequested.
    return System.Reactive.Linq.Observable.FromEvent<System.EventHandler<OpenRequestedEventArgs>, OpenRequestedEventArgs>(
    eventHandler => (sender, e) => eventHandler(e),
    x => _data.OpenRequested += x,
    x => _data.OpenRequested -= x);
					}
			} 
        
            public IObservable<SwipeChangingEventArgs> SwipeChanging {
                get
                {
    // Delivers SwipeChangingEventArgs from SwipeChanging; a separate subscription is needed for
    // each of the swipe events.
    return System.Reactive.Linq.Observable.FromEvent<System.EventHandler<SwipeChangingEventArgs>, SwipeChangingEventArgs>(
    eventHandler => (sender, e) => eventHandler(e),
    x => _data.SwipeChanging += x,
    x => _data.SwipeChanging -= x);
					}
			} 
        
            public IObservable<SwipeEndedEventArgs> SwipeEnded {
                get
                {
    // Delivers SwipeEndedEventArgs from SwipeEnded.
    return System.Reactive.Linq.Observable.FromEvent<System.EventHandler<SwipeEndedEventArgs>, SwipeEndedEventArgs>(
    eventHandler => (sender, e) => eventHandler(e),
    x => _data.SwipeEnded += x,
    x => _data.SwipeEnded -= x);
					}
			} 
        
            public IObservable<SwipeStartedEventArgs> SwipeStarted {
                get
                {
    // Delivers SwipeStartedEventArgs from SwipeStarted.
    return System.Reactive.Linq.Observable.FromEvent<System.EventHandler<SwipeStartedEventArgs>, SwipeStartedEventArgs>(
    eventHandler => (sender, e) => eventHandler(e),
    x => _data.SwipeStarted += x,
    x => _data.SwipeStarted -= x);
					}
			}
    }
}
