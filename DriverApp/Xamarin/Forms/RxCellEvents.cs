/*
 * Turns a cell's Appearing, Disappearing, ForceUpdateSizeRequested and Tapped events into
 * observables. Each subscription adds a handler to the cell and removes it on dispose. The sender
 * is dropped, so a subscriber needs its own reference to the cell.
 */
using System;
using System.Reactive.Linq;

namespace Xamarin.Forms
{
    public class RxCellEvents : RxElementEvents
    {
        readonly Cell _data;
        public RxCellEvents(Cell data) : base(data)
        {
            _data = data;
        }


        public IObservable<EventArgs> Appearing => Observable.FromEvent<EventHandler, EventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.Appearing += x,
            x => _data.Appearing -= x);


        public IObservable<EventArgs> Disappearing => Observable.FromEvent<EventHandler, EventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.Disappearing += x,
            x => _data.Disappearing -= x);


        /// <summary>
        /// This is a plain EventHandler, so every emission is an EventArgs with no payload.
        /// Subscribers learn only that the event fired.
        /// </summary>
        public IObservable<EventArgs> ForceUpdateSizeRequested => Observable.FromEvent<EventHandler, EventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.ForceUpdateSizeRequested += x,
            x => _data.ForceUpdateSizeRequested -= x);


        public IObservable<EventArgs> Tapped => Observable.FromEvent<EventHandler, EventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.Tapped += x,
            x => _data.Tapped -= x);
    }

}
