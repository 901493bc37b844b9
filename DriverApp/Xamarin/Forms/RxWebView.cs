/*
 * Wraps a WebView so its script-evaluation, navigation and back, forward and reload requests can
 * each be consumed as an IObservable. The visual-element base, built on the same view, adds the
 * inherited observables. Each property returns a new observable that attaches to the view's event
 * on Subscribe and detaches on disposal, and passes on only the event arguments.
 */
using System;
using System.Linq.Expressions;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public class RxWebViewEvents : RxVisualElementEvents
    {
        private readonly WebView _data;

        public RxWebViewEvents(WebView data)
            : base(data)
        {
            _data = data;
        }
        
            public IObservable<EvalRequested> EvalRequested {
                get
                {
    // EvalRequested comes from Xamarin.Forms.Internals, hence that import.
    return System.Reactive.Linq.Observable.FromEvent<System.EventHandler<EvalRequested>, EvalRequested>(
    eventHandler => (sender, e) => eventHandler(e),
    x => _data.EvalRequested += x,
    x => _data.EvalRequested -= x);
					}
			} 
        
            public IObservable<EventArgs> GoBackRequested {
                get
                {
    // GoBackRequested is a plain EventHandler, so only EventArgs are emitted.
    return System.Reactive.Linq.Observable.FromEvent<System.EventHandler, EventArgs>(
    eventHandler => (sender, e) => eventHandler(e),
    x => _data.GoBackRequested += x,
    x => _data.GoBackRequested -= x);
					}
			} 
        
            public IObservable<EventArgs> GoForwardRequested {
                get
                {
    // GoForwardRequested likewise emits bare EventArgs.
    return System.Reactive.Linq.Observable.FromEvent<System.EventHandler, EventArgs>(
    eventHandler => (sender, e) => eventHandler(e),
    x => _data.GoForwardRequested += x,
    x => _data.GoForwardRequested -= x);
					}
			} 
        
            public IObservable<WebNavigatedEventArgs> Navigated {
                get
                {
    // Delivers WebNavigatedEventArgs from Navigated.
    return System.Reactive.Linq.Observable.FromEvent<System.EventHandler<WebNavigatedEventArgs>, WebNavigatedEventArgs>(
    eventHandler => (sender, e) => eventHandler(e),
    x => _data.Navigated += x,
    x => _data.Navigated -= x);
					}
			} 
        
            public IObservable<WebNavigatingEventArgs> Navigating {
                get
                {
    // Delivers WebNavigatingEventArgs from Navigating; only the argument object is available to
    // the observer, not the sender.
    return System.Reactive.Linq.Observable.FromEvent<System.EventHandler<WebNavigatingEventArgs>, WebNavigatingEventArgs>(
    eventHandler => (sender, e) => eventHandler(e),
    x => _data.Navigating += x,
    x => _data.Navigating -= x);
					}
			} 
        
            public IObservable<EventArgs> ReloadRequested {
                get
                {
    // ReloadRequested emits bare EventArgs.
    return System.Reactive.Linq.Observable.FromEvent<System.EventHandler, EventArgs>(
    eventHandler => (sender, e) => eventHandler(e),
    x => _data.ReloadRequested += x,
    x => _data.ReloadRequested -= x);
					}
			}
    }
}
