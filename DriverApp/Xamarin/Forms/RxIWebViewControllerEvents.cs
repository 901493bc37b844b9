/*
 * Turns four events of a web view controller into observables: script evaluation requests and
 * back, forward and reload requests. Each property builds a new Observable.FromEvent sequence over
 * the stored controller. The handler is attached when a subscriber arrives and removed when the
 * subscription is disposed. None of the sequences completes by itself, and the sender is never
 * passed on.
 */
using System;
using System.Reactive.Linq;

namespace Xamarin.Forms
{
    #pragma warning disable
    public class RxIWebViewControllerEvents
    {
        private readonly IWebViewController _data;

        public RxIWebViewControllerEvents(IWebViewController data) {
            this._data = data;
        }

        public IObservable<Internals.EvalRequested> EvalRequested
        {
            get
            {
                // EvalRequested uses its own argument type, so observers get that argument object
                // as the element value.
                return Observable.FromEvent<EventHandler<Internals.EvalRequested>, Internals.EvalRequested>(
                    eventHandler => (sender, e) => eventHandler(e),
                    x => _data.EvalRequested += x,
                    x => _data.EvalRequested -= x);
            }
        }

        public IObservable<EventArgs> GoBackRequested
        {
            get
            {
                // The three navigation requests use the non-generic EventHandler, so their
                // elements are typed as plain EventArgs.
                return Observable.FromEvent<EventHandler, EventArgs>(
                    eventHandler => (sender, e) => eventHandler(e),
                    x => _data.GoBackRequested += x,
                    x => _data.GoBackRequested -= x);
            }
        }

        public IObservable<EventArgs> GoForwardRequested
        {
            get
            {
                return Observable.FromEvent<EventHandler, EventArgs>(
                    eventHandler => (sender, e) => eventHandler(e),
                    x => _data.GoForwardRequested += x,
                    x => _data.GoForwardRequested -= x);
            }
        }

        public IObservable<EventArgs> ReloadRequested
        {
            get
            {
                return Observable.FromEvent<EventHandler, EventArgs>(
                    eventHandler => (sender, e) => eventHandler(e),
                    x => _data.ReloadRequested += x,
                    x => _data.ReloadRequested -= x);
            }
        }
    }
    #pragma warning restore
}
