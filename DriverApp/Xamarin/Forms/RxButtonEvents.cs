/*
 * Exposes a button's Clicked, Pressed and Released events as payload-free EventArgs observables,
 * on top of the visual-element wrapper.
 */
using System;
using System.Reactive.Linq;

namespace Xamarin.Forms
{
    public class RxButtonEvents : RxVisualElementEvents
    {
        readonly Button _data;
        public RxButtonEvents(Button data) : base(data)
        {
            _data = data;
        }


        /// <summary>
        /// Disposing the IDisposable returned by Subscribe is the only way to detach the handler
        /// from the button. Reading the property again yields a separate observable that cannot
        /// undo an earlier subscription.
        /// </summary>
        public IObservable<EventArgs> Clicked => Observable.FromEvent<EventHandler, EventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.Clicked += x,
            x => _data.Clicked -= x);


        public IObservable<EventArgs> Pressed => Observable.FromEvent<EventHandler, EventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.Pressed += x,
            x => _data.Pressed -= x);


        public IObservable<EventArgs> Released => Observable.FromEvent<EventHandler, EventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.Released += x,
            x => _data.Released -= x);
    }

}
