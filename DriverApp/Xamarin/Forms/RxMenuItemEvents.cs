/*
 * Extends RxElementEvents with the Clicked event of a menu item. The same item goes to the base
 * constructor, and each read returns a new observable of EventArgs that is attached only while
 * subscribed.
 */
using System;
using System.Reactive.Linq;

namespace Xamarin.Forms
{
    #pragma warning disable
    public class RxMenuItemEvents : RxElementEvents
    {
        private readonly MenuItem _data;

        public RxMenuItemEvents(MenuItem data) : base(data) {
            this._data = data;
        }

        public IObservable<EventArgs> Clicked
        {
            get
            {
                return Observable.FromEvent<EventHandler, EventArgs>(
                    eventHandler => (sender, e) => eventHandler(e),
                    x => _data.Clicked += x,
                    x => _data.Clicked -= x);
            }
        }
    }
    #pragma warning restore
}
