/*
 * Adds an observable for a popup page's BackgroundClicked event to the page observables this
 * wrapper inherits. Events() wraps the page, and the handler stays attached only while a
 * subscription is active.
 */
using System;
using System.Reactive.Linq;
using Rg.Plugins.Popup.Events;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public static class EventExtensions
    {
        public static RxPopupPageEvents Events(this PopupPage item)
        {
            return new RxPopupPageEvents(item);
        }
    }

    public class RxPopupPageEvents : RxPageEvents
    {
        readonly PopupPage _data;

        /// <summary>
        /// The same page goes both to the base constructor and to this field.
        /// </summary>
        public RxPopupPageEvents(PopupPage data) : base(data)
        {
            _data = data;
        }

        public IObservable<EventArgs> BackgroundClicked => Observable.FromEvent<EventHandler, EventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.BackgroundClicked += x,
            x => _data.BackgroundClicked -= x);
    }
}
