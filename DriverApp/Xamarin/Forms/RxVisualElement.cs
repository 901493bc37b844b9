/*
 * Wraps a VisualElement so its batching, child-ordering, focus, measure and size events can each
 * be consumed as an IObservable. It derives from the element wrapper, which receives the same
 * instance. Derived wrappers such as those for Stepper, Switch, TableView and WebView inherit
 * these observables. Every property creates a new observable on each read. Each observable hooks
 * the event only while it is subscribed and passes on just the event arguments.
 */
using System;
using System.Linq.Expressions;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public class RxVisualElementEvents : RxElementEvents
    {
        /// <summary>
        /// Typed reference to the wrapped element; the constructor does not check it for null.
        /// </summary>
        private readonly VisualElement _data;

        public RxVisualElementEvents(VisualElement data)
            : base(data)
        {
            _data = data;
        }
        
            public IObservable<EventArg<VisualElement>> BatchCommitted {
                get
                {
    // EventArg<VisualElement> comes from Xamarin.Forms.Internals, which is why that namespace is
    // imported.
    return System.Reactive.Linq.Observable.FromEvent<System.EventHandler<EventArg<VisualElement>>, EventArg<VisualElement>>(
    eventHandler => (sender, e) => eventHandler(e),
    x => _data.BatchCommitted += x,
    x => _data.BatchCommitted -= x);
					}
			} 
        
            public IObservable<EventArgs> ChildrenReordered {
                get
                {
    // ChildrenReordered is a plain EventHandler, so observers receive bare EventArgs.
    return System.Reactive.Linq.Observable.FromEvent<System.EventHandler, EventArgs>(
    eventHandler => (sender, e) => eventHandler(e),
    x => _data.ChildrenReordered += x,
    x => _data.ChildrenReordered -= x);
					}
			} 
        
            public IObservable<VisualElement.FocusRequestArgs> FocusChangeRequested {
                get
                {
    // The argument type is the nested VisualElement.FocusRequestArgs, used both for the delegate
    // and the element type.
    return System.Reactive.Linq.Observable.FromEvent<System.EventHandler<VisualElement.FocusRequestArgs>, VisualElement.FocusRequestArgs>(
    eventHandler => (sender, e) => eventHandler(e),
    x => _data.FocusChangeRequested += x,
    x => _data.FocusChangeRequested -= x);
					}
			} 
        
            public IObservable<FocusEventArgs> Focused {
                get
                {
    // Delivers FocusEventArgs when the element gains focus; Unfocused below uses the same argument
    // type.
    return System.Reactive.Linq.Observable.FromEvent<System.EventHandler<FocusEventArgs>, FocusEventArgs>(
    eventHandler => (sender, e) => eventHandler(e),
    x => _data.Focused += x,
    x => _data.Focused -= x);
					}
			} 
        
            public IObservable<EventArgs> MeasureInvalidated {
                get
                {
    // MeasureInvalidated carries bare EventArgs; the observer must query the wrapped element for
    // its new measure.
    return System.Reactive.Linq.Observable.FromEvent<System.EventHandler, EventArgs>(
    eventHandler => (sender, e) => eventHandler(e),
    x => _data.MeasureInvalidated += x,
    x => _data.MeasureInvalidated -= x);
					}
			} 
        
            public IObservable<EventArgs> SizeChanged {
                get
                {
    // SizeChanged carries no size data, so observers read the size from the wrapped element.
    return System.Reactive.Linq.Observable.FromEvent<System.EventHandler, EventArgs>(
    eventHandler => (sender, e) => eventHandler(e),
    x => _data.SizeChanged += x,
    x => _data.SizeChanged -= x);
					}
			} 
        
            public IObservable<FocusEventArgs> Unfocused {
                get
                {
    // Delivers FocusEventArgs when focus is lost.
    return System.Reactive.Linq.Observable.FromEvent<System.EventHandler<FocusEventArgs>, FocusEventArgs>(
    eventHandler => (sender, e) => eventHandler(e),
    x => _data.Unfocused += x,
    x => _data.Unfocused -= x);
					}
			}
    }
}
