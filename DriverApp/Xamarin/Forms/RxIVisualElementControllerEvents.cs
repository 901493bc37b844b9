/*
 * Exposes two events of a visual element controller, batch commits and focus change requests, as
 * observables of their arguments. Both properties wrap the controller stored by the constructor
 * and attach their handler only while subscribed.
 */
using System;
using System.Reactive.Linq;

namespace Xamarin.Forms
{
    #pragma warning disable
    public class RxIVisualElementControllerEvents
    {
        private readonly IVisualElementController _data;

        public RxIVisualElementControllerEvents(IVisualElementController data) {
            this._data = data;
        }

        public IObservable<Internals.EventArg<VisualElement>> BatchCommitted
        {
            get
            {
                // Observers receive only the EventArg<VisualElement> argument because the
                // conversion lambda drops the sender. Each read of this property builds a separate
                // observable over the same controller event.
                return Observable.FromEvent<EventHandler<Internals.EventArg<VisualElement>>, Internals.EventArg<VisualElement>>(
                    eventHandler => (sender, e) => eventHandler(e),
                    x => _data.BatchCommitted += x,
                    x => _data.BatchCommitted -= x);
            }
        }

        public IObservable<VisualElement.FocusRequestArgs> FocusChangeRequested
        {
            get
            {
                return Observable.FromEvent<EventHandler<VisualElement.FocusRequestArgs>, VisualElement.FocusRequestArgs>(
                    eventHandler => (sender, e) => eventHandler(e),
                    x => _data.FocusChangeRequested += x,
                    x => _data.FocusChangeRequested -= x);
            }
        }
    }
    #pragma warning restore
}
