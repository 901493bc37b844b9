/*
 * Extends RxVisualElementEvents with the LayoutChanged event of a layout. The same layout goes to
 * the base constructor, and the event is exposed as an observable that is hooked only while
 * subscribed.
 */
using System;
using System.Reactive.Linq;

namespace Xamarin.Forms
{
    #pragma warning disable
    public class RxLayoutEvents : RxVisualElementEvents
    {
        private readonly Layout _data;

        public RxLayoutEvents(Layout data) : base(data) {
            this._data = data;
        }

        public IObservable<EventArgs> LayoutChanged
        {
            get
            {
                return Observable.FromEvent<EventHandler, EventArgs>(
                    eventHandler => (sender, e) => eventHandler(e),
                    x => _data.LayoutChanged += x,
                    x => _data.LayoutChanged -= x);
            }
        }
    }
    #pragma warning restore
}
