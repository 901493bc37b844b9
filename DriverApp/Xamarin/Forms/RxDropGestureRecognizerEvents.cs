/*
 * Exposes a drop gesture recognizer's DragLeave, DragOver and Drop events as observables. The
 * sender is discarded and a handler is attached per subscription.
 */
using System;
using System.Reactive.Linq;

namespace Xamarin.Forms
{
    public class RxDropGestureRecognizerEvents : RxElementEvents
    {
        readonly DropGestureRecognizer _data;
        public RxDropGestureRecognizerEvents(DropGestureRecognizer data) : base(data)
        {
            _data = data;
        }


        public IObservable<DragEventArgs> DragLeave => Observable.FromEvent<EventHandler<DragEventArgs>, DragEventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.DragLeave += x,
            x => _data.DragLeave -= x);


        public IObservable<DragEventArgs> DragOver => Observable.FromEvent<EventHandler<DragEventArgs>, DragEventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.DragOver += x,
            x => _data.DragOver -= x);


        /// <summary>
        /// Drop emits DropEventArgs, while DragLeave and DragOver share DragEventArgs. The streams
        /// therefore have different element types and cannot be merged without projecting them
        /// first.
        /// </summary>
        public IObservable<DropEventArgs> Drop => Observable.FromEvent<EventHandler<DropEventArgs>, DropEventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.Drop += x,
            x => _data.Drop -= x);
    }

}
