/*
 * Exposes a ChildGestureRecognizer's PropertyChanged notifications as an observable. This class
 * has no base wrapper. The PropertyName in each args is all that identifies the change, because
 * the sender is discarded.
 */
using System;
using System.ComponentModel;
using System.Reactive.Linq;

namespace Xamarin.Forms
{
    public class RxChildGestureRecognizerEvents
    {
        readonly ChildGestureRecognizer _data;
        public RxChildGestureRecognizerEvents(ChildGestureRecognizer data)
        {
            _data = data;
        }


        public IObservable<PropertyChangedEventArgs> PropertyChanged => Observable.FromEvent<PropertyChangedEventHandler, PropertyChangedEventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.PropertyChanged += x,
            x => _data.PropertyChanged -= x);
    }

}
