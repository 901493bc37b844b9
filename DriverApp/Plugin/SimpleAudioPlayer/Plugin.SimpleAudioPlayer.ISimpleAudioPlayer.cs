/*
 * Exposes the audio player's PlaybackEnded event as an observable of EventArgs. Events() wraps the
 * player, and no handler is attached to the player until something subscribes.
 */
using System;
using System.Reactive.Linq;

namespace Plugin.SimpleAudioPlayer
{
    public static class EventExtensions
    {
        public static RxISimpleAudioPlayerEvents Events(this ISimpleAudioPlayer item)
        {
            return new RxISimpleAudioPlayerEvents(item);
        }
    }

    public class RxISimpleAudioPlayerEvents
    {
        readonly ISimpleAudioPlayer _data;

        public RxISimpleAudioPlayerEvents(ISimpleAudioPlayer data)
        {
            _data = data;
        }

        /// <summary>
        /// A new observable is built on each read of this property, and the sender is discarded
        /// before the arguments reach the observer.
        /// </summary>
        public IObservable<EventArgs> PlaybackEnded => Observable.FromEvent<EventHandler, EventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.PlaybackEnded += x,
            x => _data.PlaybackEnded -= x);
    }
}
