/*
 * Gives a GeometryGroup an Events() extension that returns a new wrapper exposing
 * InvalidateGeometryRequested as an IObservable. The wrapper derives from the bindable-object
 * wrapper in Xamarin.Forms, which receives the same group. This EventExtensions class lives in the
 * Shapes namespace, so it does not clash with the class of the same name elsewhere.
 */
using System;
using System.Linq.Expressions;
using Xamarin.Forms;

namespace Xamarin.Forms.Shapes
{
    public static class EventExtensions
    {
        public static RxGeometryGroupEvents Events(this GeometryGroup item)
        {
            // A new wrapper is created on every call.
            return new RxGeometryGroupEvents(item);
        }
    }
    
    public class RxGeometryGroupEvents : Xamarin.Forms.RxBindableObjectEvents
    {
        private readonly GeometryGroup _data;

        public RxGeometryGroupEvents(GeometryGroup data)
            : base(data)
        {
            _data = data;
        }
        
            public IObservable<EventArgs> InvalidateGeometryRequested {
                get
                {
    // The handler is attached on Subscribe and removed on disposal; the sender is dropped.
    return System.Reactive.Linq.Observable.FromEvent<System.EventHandler, EventArgs>(
    eventHandler => (sender, e) => eventHandler(e),
    x => _data.InvalidateGeometryRequested += x,
    x => _data.InvalidateGeometryRequested -= x);
					}
			}
    }
}
