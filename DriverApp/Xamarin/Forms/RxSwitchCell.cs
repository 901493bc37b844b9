/*
 * Wraps a SwitchCell so OnChanged can be consumed as an IObservable of ToggledEventArgs, alongside
 * the cell observables from the base wrapper built on the same cell.
 */
using System;
using System.Linq.Expressions;

namespace Xamarin.Forms
{
    public class RxSwitchCellEvents : RxCellEvents
    {
        private readonly SwitchCell _data;

        public RxSwitchCellEvents(SwitchCell data)
            : base(data)
        {
            _data = data;
        }
        
            public IObservable<ToggledEventArgs> OnChanged {
                get
                {
    // The observable keeps the event's name, OnChanged, and delivers only the ToggledEventArgs.
    return System.Reactive.Linq.Observable.FromEvent<System.EventHandler<ToggledEventArgs>, ToggledEventArgs>(
    eventHandler => (sender, e) => eventHandler(e),
    x => _data.OnChanged += x,
    x => _data.OnChanged -= x);
					}
			}
    }
}
