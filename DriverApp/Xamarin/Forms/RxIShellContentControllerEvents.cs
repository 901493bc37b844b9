/*
 * Wraps a shell content controller so that its IsPageVisibleChanged event can be used as an
 * observable of event arguments.
 */
using System;
using System.Reactive.Linq;

namespace Xamarin.Forms
{
    #pragma warning disable
    public class RxIShellContentControllerEvents
    {
        private readonly IShellContentController _data;

        public RxIShellContentControllerEvents(IShellContentController data) {
            this._data = data;
        }

        public IObservable<EventArgs> IsPageVisibleChanged
        {
            get
            {
                // Every read of the property builds a new observable. The stream never completes
                // by itself, so subscribers must dispose their subscription to detach from the
                // controller.
                return Observable.FromEvent<EventHandler, EventArgs>(
                    eventHandler => (sender, e) => eventHandler(e),
                    x => _data.IsPageVisibleChanged += x,
                    x => _data.IsPageVisibleChanged -= x);
            }
        }
    }
    #pragma warning restore
}
