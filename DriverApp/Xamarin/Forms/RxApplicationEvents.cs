/*
 * Exposes the application's modal navigation, page visibility and theme-change events as Rx
 * observables. Each property builds a new observable through Observable.FromEvent every time it is
 * read. Nothing is attached to the Application until a caller subscribes: subscribing adds a
 * handler to the matching event, and disposing that subscription removes it. The conversion lambda
 * discards the sender, so subscribers receive only the event arguments.
 */
using System;
using System.Reactive.Linq;

namespace Xamarin.Forms
{
    public class RxApplicationEvents : RxElementEvents
    {
        /// <summary>
        /// The add and remove lambdas read this field when a subscription starts and when it is
        /// disposed. A null Application therefore fails only once something subscribes, not when
        /// the wrapper is built.
        /// </summary>
        readonly Application _data;
        public RxApplicationEvents(Application data) : base(data)
        {
            _data = data;
        }


        public IObservable<ModalPoppedEventArgs> ModalPopped => Observable.FromEvent<EventHandler<ModalPoppedEventArgs>, ModalPoppedEventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.ModalPopped += x,
            x => _data.ModalPopped -= x);


        public IObservable<ModalPoppingEventArgs> ModalPopping => Observable.FromEvent<EventHandler<ModalPoppingEventArgs>, ModalPoppingEventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.ModalPopping += x,
            x => _data.ModalPopping -= x);


        public IObservable<ModalPushedEventArgs> ModalPushed => Observable.FromEvent<EventHandler<ModalPushedEventArgs>, ModalPushedEventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.ModalPushed += x,
            x => _data.ModalPushed -= x);


        public IObservable<ModalPushingEventArgs> ModalPushing => Observable.FromEvent<EventHandler<ModalPushingEventArgs>, ModalPushingEventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.ModalPushing += x,
            x => _data.ModalPushing -= x);


        /// <summary>
        /// Page appearance uses EventHandler&lt;Page&gt;, so the emitted value is the Page itself
        /// rather than an EventArgs wrapper.
        /// </summary>
        public IObservable<Page> PageAppearing => Observable.FromEvent<EventHandler<Page>, Page>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.PageAppearing += x,
            x => _data.PageAppearing -= x);


        public IObservable<Page> PageDisappearing => Observable.FromEvent<EventHandler<Page>, Page>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.PageDisappearing += x,
            x => _data.PageDisappearing -= x);


        public IObservable<AppThemeChangedEventArgs> RequestedThemeChanged => Observable.FromEvent<EventHandler<AppThemeChangedEventArgs>, AppThemeChangedEventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.RequestedThemeChanged += x,
            x => _data.RequestedThemeChanged -= x);
    }

}
