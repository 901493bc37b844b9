/*
 * Wraps a TableView so ModelChanged can be consumed as an IObservable, in addition to the
 * visual-element observables of the base wrapper on the same view.
 */
using System;
using System.Linq.Expressions;

namespace Xamarin.Forms
{
    public class RxTableViewEvents : RxVisualElementEvents
    {
        private readonly TableView _data;

        public RxTableViewEvents(TableView data)
            : base(data)
        {
            _data = data;
        }
        
            public IObservable<EventArgs> ModelChanged {
                get
                {
    // ModelChanged is a plain EventHandler, so the observable's element type is EventArgs.
    return System.Reactive.Linq.Observable.FromEvent<System.EventHandler, EventArgs>(
    eventHandler => (sender, e) => eventHandler(e),
    x => _data.ModelChanged += x,
    x => _data.ModelChanged -= x);
					}
			}
    }
}
