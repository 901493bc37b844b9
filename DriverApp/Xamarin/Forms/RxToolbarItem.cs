/*
 * Wraps a ToolbarItem so its Activated event can be consumed as an IObservable, in addition to the
 * menu-item observables of the base wrapper on the same item.
 */
using System;
using System.Linq.Expressions;

namespace Xamarin.Forms
{
    public class RxToolbarItemEvents : RxMenuItemEvents
    {
        private readonly ToolbarItem _data;

        public RxToolbarItemEvents(ToolbarItem data)
            : base(data)
        {
            _data = data;
        }
        
                /// <summary>
                /// The attribute makes code that reads this property get an obsolete warning, the
                /// same as code that uses Activated directly.
                /// </summary>
                [Obsolete("Activated is obsolete as of version 1.3.0. Please use Clicked instead.")] 
            public IObservable<EventArgs> Activated {
                get
                {
    // A handler is added to Activated on Subscribe and removed when the subscription is disposed.
    return System.Reactive.Linq.Observable.FromEvent<System.EventHandler, EventArgs>(
    eventHandler => (sender, e) => eventHandler(e),
    x => _data.Activated += x,
    x => _data.Activated -= x);
					}
			}
    }
}
