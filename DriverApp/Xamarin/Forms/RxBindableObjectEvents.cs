/*
 * Wraps a bindable object's binding-context and property change notifications as observables. This
 * class has no base wrapper of its own, and RxColumnDefinitionEvents builds on it. Each
 * subscription adds one handler to the object, and disposing the subscription removes it.
 */
using System;
using System.ComponentModel;
using System.Reactive.Linq;

namespace Xamarin.Forms
{
    public class RxBindableObjectEvents
    {
        readonly BindableObject _data;
        public RxBindableObjectEvents(BindableObject data)
        {
            _data = data;
        }


        public IObservable<EventArgs> BindingContextChanged => Observable.FromEvent<EventHandler, EventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.BindingContextChanged += x,
            x => _data.BindingContextChanged -= x);


        /// <summary>
        /// Only the args reach subscribers. Because the sender is discarded, the PropertyName
        /// inside them is the only way to tell which property changed.
        /// </summary>
        public IObservable<PropertyChangedEventArgs> PropertyChanged => Observable.FromEvent<PropertyChangedEventHandler, PropertyChangedEventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.PropertyChanged += x,
            x => _data.PropertyChanged -= x);


        public IObservable<PropertyChangingEventArgs> PropertyChanging => Observable.FromEvent<PropertyChangingEventHandler, PropertyChangingEventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.PropertyChanging += x,
            x => _data.PropertyChanging -= x);
    }

}
