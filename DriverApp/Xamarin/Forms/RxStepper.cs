/*
 * Wraps a Stepper so ValueChanged can be consumed as an IObservable; the base visual-element
 * wrapper receives the same Stepper and supplies the inherited observables.
 */
using System;
using System.Linq.Expressions;

namespace Xamarin.Forms
{
    public class RxStepperEvents : RxVisualElementEvents
    {
        private readonly Stepper _data;

        public RxStepperEvents(Stepper data)
            : base(data)
        {
            _data = data;
        }
        
            public IObservable<ValueChangedEventArgs> ValueChanged {
                get
                {
    // Each read of this property builds a new observable; subscribers get the
    // ValueChangedEventArgs but not the sender.
    return System.Reactive.Linq.Observable.FromEvent<System.EventHandler<ValueChangedEventArgs>, ValueChangedEventArgs>(
    eventHandler => (sender, e) => eventHandler(e),
    x => _data.ValueChanged += x,
    x => _data.ValueChanged -= x);
					}
			}
    }
}
