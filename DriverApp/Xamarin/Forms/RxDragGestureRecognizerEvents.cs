/*
 * Exposes a drag gesture recognizer's start and completion events as two observables. Each stream
 * emits its own args type. A handler is attached only while its subscription is live.
 */
using System;
using System.Reactive.Linq;

namespace Xamarin.Forms
{
    public class RxDragGestureRecognizerEvents : RxElementEvents
    {
        readonly DragGestureRecognizer _data;
        public RxDragGestureRecognizerEvents(DragGestureRecognizer data) : base(data)
        {
            _data = data;
        }


        public IObservable<DragStartingEventArgs> DragStarting => Observable.FromEvent<EventHandler<DragStartingEventArgs>, DragStartingEventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.DragStarting += x,
            x => _data.DragStarting -= x);


        /// <summary>
        /// The drag-start and drop-completed streams are independent. Ordering between them comes
        /// only from the order in which the recognizer raises its events.
        /// </summary>
        public IObservable<DropCompletedEventArgs> DropCompleted => Observable.FromEvent<EventHandler<DropCompletedEventArgs>, DropCompletedEventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.DropCompleted += x,
            x => _data.DropCompleted -= x);
    }

}
