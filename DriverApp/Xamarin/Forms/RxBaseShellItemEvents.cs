/*
 * Turns a shell item's Appearing and Disappearing events into observables of EventArgs. A handler
 * is attached only while a subscription is alive, and the sender is dropped before forwarding. The
 * same item is also handed to the base wrapper.
 */
using System;
using System.Reactive.Linq;

namespace Xamarin.Forms
{
    public class RxBaseShellItemEvents : RxElementEvents
    {
        readonly BaseShellItem _data;
        public RxBaseShellItemEvents(BaseShellItem data) : base(data)
        {
            _data = data;
        }


        public IObservable<EventArgs> Appearing => Observable.FromEvent<EventHandler, EventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.Appearing += x,
            x => _data.Appearing -= x);


        public IObservable<EventArgs> Disappearing => Observable.FromEvent<EventHandler, EventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.Disappearing += x,
            x => _data.Disappearing -= x);
    }

}
