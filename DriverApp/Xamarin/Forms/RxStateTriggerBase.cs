/*
 * Wraps a StateTriggerBase so its IsActiveChanged event can be consumed as an IObservable,
 * alongside the observables inherited from the bindable-object wrapper, which gets the same
 * instance.
 */
using System;
using System.Linq.Expressions;

namespace Xamarin.Forms
{
    public class RxStateTriggerBaseEvents : RxBindableObjectEvents
    {
        private readonly StateTriggerBase _data;

        public RxStateTriggerBaseEvents(StateTriggerBase data)
            : base(data)
        {
            _data = data;
        }
        
            public IObservable<EventArgs> IsActiveChanged {
                get
                {
    // No handler is attached until Subscribe, and disposing the subscription removes it again; the
    // conversion lambda drops the sender, so subscribers receive only the EventArgs.
    return System.Reactive.Linq.Observable.FromEvent<System.EventHandler, EventArgs>(
    eventHandler => (sender, e) => eventHandler(e),
    x => _data.IsActiveChanged += x,
    x => _data.IsActiveChanged -= x);
					}
			}
    }
}
