/*
 * Exposes a click gesture recognizer's Clicked event as an EventArgs observable. The handler is
 * added on subscribe and removed on dispose.
 */
using System;
using System.Reactive.Linq;

namespace Xamarin.Forms
{
    public class RxClickGestureRecognizerEvents : RxElementEvents
    {
        readonly ClickGestureRecognizer _data;
        public RxClickGestureRecognizerEvents(ClickGestureRecognizer data) : base(data)
        {
            _data = data;
        }


        public IObservable<EventArgs> Clicked => Observable.FromEvent<EventHandler, EventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.Clicked += x,
            x => _data.Clicked -= x);
    }

}
