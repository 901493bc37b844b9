/*
 * Adds a SizeChanged observable for a column definition. The binding-context and property
 * observables are inherited from RxBindableObjectEvents, which receives the same object.
 */
using System;
using System.Reactive.Linq;

namespace Xamarin.Forms
{
    public class RxColumnDefinitionEvents : RxBindableObjectEvents
    {
        readonly ColumnDefinition _data;
        public RxColumnDefinitionEvents(ColumnDefinition data) : base(data)
        {
            _data = data;
        }


        public IObservable<EventArgs> SizeChanged => Observable.FromEvent<EventHandler, EventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.SizeChanged += x,
            x => _data.SizeChanged -= x);
    }

}
