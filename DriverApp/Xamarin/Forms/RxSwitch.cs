/*
 * Wraps a Switch so Toggled can be consumed as an IObservable of ToggledEventArgs, plus the
 * visual-element observables from the base wrapper given the same Switch.
 */
using System;
using System.Linq.Expressions;

namespace Xamarin.Forms
{
    public class RxSwitchEvents : RxVisualElementEvents
    {
        private readonly Switch _data;

        public RxSwitchEvents(Switch data)
            : base(data)
        {
            _data = data;
        }
        
            public IObservable<ToggledEventArgs> Toggled {
                get
                {
    // Subscribing attaches a handler to Toggled and disposal detaches it; the sender is dropped.
    return System.Reactive.Linq.Observable.FromEvent<System.EventHandler<ToggledEventArgs>, ToggledEventArgs>(
    eventHandler => (sender, e) => eventHandler(e),
    x => _data.Toggled += x,
    x => _data.Toggled -= x);
					}
			}
    }
}
