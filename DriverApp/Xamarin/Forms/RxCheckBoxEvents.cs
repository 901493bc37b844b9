/*
 * Exposes a checkbox's CheckedChanged event as an observable of CheckedChangedEventArgs, layered
 * on the visual-element wrapper. The handler is attached only while subscribed.
 */
using System;
using System.Reactive.Linq;

namespace Xamarin.Forms
{
    public class RxCheckBoxEvents : RxVisualElementEvents
    {
        readonly CheckBox _data;
        public RxCheckBoxEvents(CheckBox data) : base(data)
        {
            _data = data;
        }


        public IObservable<CheckedChangedEventArgs> CheckedChanged => Observable.FromEvent<EventHandler<CheckedChangedEventArgs>, CheckedChangedEventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.CheckedChanged += x,
            x => _data.CheckedChanged -= x);
    }

}
