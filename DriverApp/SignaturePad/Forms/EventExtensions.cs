/*
 * Turns the Cleared and StrokeCompleted events of the signature pad canvas, and of the view that
 * wraps it, into observables. Each control reaches its wrapper through an Events() extension
 * method. Every stream attaches its handler only on subscription and detaches it when the
 * subscription is disposed. It passes on the event args and drops the sender.
 */
using System;
using Xamarin.Forms;
using System.Reactive.Linq;

namespace SignaturePad.Forms
{
    public static class EventExtensions
    {
        public static RxSignaturePadCanvasViewEvents Events(this SignaturePadCanvasView item) => new RxSignaturePadCanvasViewEvents(item);
        public static RxSignaturePadViewEvents Events(this SignaturePadView item) => new RxSignaturePadViewEvents(item);
    }

    public class RxSignaturePadCanvasViewEvents: RxVisualElementEvents
    {
        private readonly SignaturePadCanvasView _data;

        /// <summary>
        /// Passes the same canvas to the base constructor, so the inherited visual-element streams
        /// and these streams watch one control.
        /// </summary>
        public RxSignaturePadCanvasViewEvents(SignaturePadCanvasView data): base(data)
        {
            _data = data;
        }

        /// <summary>
        /// Each read of this property builds a new observable, and nothing is hooked to the canvas
        /// until something subscribes.
        /// </summary>
        public IObservable<System.EventArgs> Cleared => Observable.FromEvent<EventHandler, System.EventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.Cleared += x,
            x => _data.Cleared -= x);

        public IObservable<System.EventArgs> StrokeCompleted => Observable.FromEvent<EventHandler, System.EventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.StrokeCompleted += x,
            x => _data.StrokeCompleted -= x);
    }

    public class RxSignaturePadViewEvents: RxLayoutEvents
    {
        private readonly SignaturePadView _data;

        public RxSignaturePadViewEvents(SignaturePadView data): base(data)
        {
            _data = data;
        }

        public IObservable<System.EventArgs> Cleared => Observable.FromEvent<EventHandler, System.EventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.Cleared += x,
            x => _data.Cleared -= x);

        public IObservable<System.EventArgs> StrokeCompleted => Observable.FromEvent<EventHandler, System.EventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.StrokeCompleted += x,
            x => _data.StrokeCompleted -= x);
    }
}
