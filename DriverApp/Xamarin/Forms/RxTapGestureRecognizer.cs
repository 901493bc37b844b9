/*
 * Wraps a TapGestureRecognizer so Tapped can be consumed as an IObservable, plus the element
 * observables inherited from a base wrapper that is built on the same recognizer.
 */
using System;
using System.Linq.Expressions;

namespace Xamarin.Forms
{
    public class RxTapGestureRecognizerEvents : RxElementEvents
    {
        private readonly TapGestureRecognizer _data;

        public RxTapGestureRecognizerEvents(TapGestureRecognizer data)
            : base(data)
        {
            _data = data;
        }
        
            public IObservable<EventArgs> Tapped {
                get
                {
    // Each tap raises one OnNext carrying the EventArgs; the sender is dropped.
    return System.Reactive.Linq.Observable.FromEvent<System.EventHandler, EventArgs>(
    eventHandler => (sender, e) => eventHandler(e),
    x => _data.Tapped += x,
    x => _data.Tapped -= x);
					}
			}
    }
}
