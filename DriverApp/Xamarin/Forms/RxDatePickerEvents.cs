/*
 * Exposes a date picker's DateSelected event as an observable of DateChangedEventArgs. The handler
 * is attached per subscription on top of the visual-element wrapper.
 */
using System;
using System.Reactive.Linq;

namespace Xamarin.Forms
{
    public class RxDatePickerEvents : RxVisualElementEvents
    {
        readonly DatePicker _data;
        public RxDatePickerEvents(DatePicker data) : base(data)
        {
            _data = data;
        }


        public IObservable<DateChangedEventArgs> DateSelected => Observable.FromEvent<EventHandler<DateChangedEventArgs>, DateChangedEventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.DateSelected += x,
            x => _data.DateSelected -= x);
    }

}
