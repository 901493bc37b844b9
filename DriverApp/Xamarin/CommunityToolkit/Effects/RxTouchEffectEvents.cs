/*
 * Wraps each of the seven events of a touch effect as an observable that yields only the event
 * args. They cover completion, long-press completion, and changes of hover state and status,
 * interaction status, touch state and status. Handlers are attached to the effect on subscribe and
 * detached on dispose, and merely reading a property attaches nothing.
 */
using System;
using System.Reactive.Linq;

namespace Xamarin.CommunityToolkit.Effects
{
    public class RxTouchEffectEvents
    {
        private readonly TouchEffect _data;

        /// <summary>
        /// Has no base class, so an instance offers only these seven streams.
        /// </summary>
        public RxTouchEffectEvents(TouchEffect data)
        {
            _data = data;
        }

        /// <summary>
        /// Each property read returns a fresh observable, so two subscriptions made through
        /// separate reads add two separate handlers to the effect.
        /// </summary>
        public IObservable<TouchCompletedEventArgs> Completed => Observable.FromEvent<EventHandler<TouchCompletedEventArgs>, TouchCompletedEventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.Completed += x,
            x => _data.Completed -= x);

        public IObservable<HoverStateChangedEventArgs> HoverStateChanged => Observable.FromEvent<EventHandler<HoverStateChangedEventArgs>, HoverStateChangedEventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.HoverStateChanged += x,
            x => _data.HoverStateChanged -= x);

        public IObservable<HoverStatusChangedEventArgs> HoverStatusChanged => Observable.FromEvent<EventHandler<HoverStatusChangedEventArgs>, HoverStatusChangedEventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.HoverStatusChanged += x,
            x => _data.HoverStatusChanged -= x);

        public IObservable<TouchInteractionStatusChangedEventArgs> InteractionStatusChanged => Observable.FromEvent<EventHandler<TouchInteractionStatusChangedEventArgs>, TouchInteractionStatusChangedEventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.InteractionStatusChanged += x,
            x => _data.InteractionStatusChanged -= x);

        /// <summary>
        /// Subscribe before the gesture starts: a long press that completes before subscription is
        /// not replayed, since FromEvent buffers nothing.
        /// </summary>
        public IObservable<LongPressCompletedEventArgs> LongPressCompleted => Observable.FromEvent<EventHandler<LongPressCompletedEventArgs>, LongPressCompletedEventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.LongPressCompleted += x,
            x => _data.LongPressCompleted -= x);

        public IObservable<TouchStateChangedEventArgs> StateChanged => Observable.FromEvent<EventHandler<TouchStateChangedEventArgs>, TouchStateChangedEventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.StateChanged += x,
            x => _data.StateChanged -= x);

        public IObservable<TouchStatusChangedEventArgs> StatusChanged => Observable.FromEvent<EventHandler<TouchStatusChangedEventArgs>, TouchStatusChangedEventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.StatusChanged += x,
            x => _data.StatusChanged -= x);
    }
}
