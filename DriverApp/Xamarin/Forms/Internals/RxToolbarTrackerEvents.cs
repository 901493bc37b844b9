/*
 * Exposes ToolbarTracker.CollectionChanged as an Rx observable. The event is a plain EventHandler,
 * so each notification carries only EventArgs. A subscriber that needs more than the signal must
 * consult the ToolbarTracker directly.
 */
using System;
using System.Reactive.Linq;

namespace Xamarin.Forms.Internals
{
    public class RxToolbarTrackerEvents
    {
        private readonly ToolbarTracker _data;

        public RxToolbarTrackerEvents(ToolbarTracker data)
        {
            _data = data;
        }

        public System.IObservable<EventArgs> CollectionChanged
            => System.Reactive.Linq.Observable.FromEvent<System.EventHandler, System.EventArgs>(eventHandler =>
            {
                return new System.EventHandler( (sender, e) =>
                {
                    eventHandler(e);
                });
            }, x =>
            {
                _data.CollectionChanged += x;
            }, x =>
            {
                _data.CollectionChanged -= x;
            });
    }
}
