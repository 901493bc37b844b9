/*
 * Turns a TableModel's ItemLongPressed and ItemSelected events into Rx observables of
 * EventArg<object>. Each uses the same FromEvent pattern: a handler that forwards the args without
 * the sender is added on subscribe and removed on dispose.
 */
using System;
using System.Reactive.Linq;

namespace Xamarin.Forms.Internals
{
    public class RxTableModelEvents
    {
        private readonly TableModel _data;

        public RxTableModelEvents(TableModel data)
        {
            _data = data;
        }

        /// <summary>
        /// Both sequences share the EventArg&lt;object&gt; type, so a subscriber cannot tell a long
        /// press from a selection by the value alone; keep them separate when that distinction
        /// matters.
        /// </summary>
        public System.IObservable<EventArg<object>> ItemLongPressed
            => System.Reactive.Linq.Observable.FromEvent<System.EventHandler<EventArg<object>>, EventArg<object>>(eventHandler =>
            {
                return new System.EventHandler<EventArg<object>>( (sender, e) =>
                {
                    eventHandler(e);
                });
            }, x =>
            {
                _data.ItemLongPressed += x;
            }, x =>
            {
                _data.ItemLongPressed -= x;
            });

        public System.IObservable<EventArg<object>> ItemSelected
            => System.Reactive.Linq.Observable.FromEvent<System.EventHandler<EventArg<object>>, EventArg<object>>(eventHandler =>
            {
                return new System.EventHandler<EventArg<object>>( (sender, e) =>
                {
                    eventHandler(e);
                });
            }, x =>
            {
                _data.ItemSelected += x;
            }, x =>
            {
                _data.ItemSelected -= x;
            });
    }
}
