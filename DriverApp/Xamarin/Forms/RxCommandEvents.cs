/*
 * Exposes a Command's CanExecuteChanged event as an observable. There is no base wrapper, and each
 * subscription holds one handler until it is disposed.
 */
using System;
using System.Reactive.Linq;

namespace Xamarin.Forms
{
    public class RxCommandEvents
    {
        readonly Command _data;
        public RxCommandEvents(Command data)
        {
            _data = data;
        }


        public IObservable<EventArgs> CanExecuteChanged => Observable.FromEvent<EventHandler, EventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.CanExecuteChanged += x,
            x => _data.CanExecuteChanged -= x);
    }

}
