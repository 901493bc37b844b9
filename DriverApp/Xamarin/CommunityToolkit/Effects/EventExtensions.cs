/*
 * Turns the Loaded and Unloaded events of a LifecycleEffect, reached through the Events()
 * extension, into Rx observables of their EventArgs. Each observable attaches its handler to the
 * effect only when subscribed and detaches it when the subscription is disposed. The sender is
 * dropped, so only the args reach subscribers.
 */
using Xamarin.CommunityToolkit.Effects;
using System;

namespace Xamarin.CommunityToolkit.Effects {
public static class EventExtensions { 	public static RxLifecycleEffectEvents Events(this LifecycleEffect item) => new RxLifecycleEffectEvents(item);
	public static RxTouchEffectEvents Events(this TouchEffect item) => new RxTouchEffectEvents(item);
}

public class RxLifecycleEffectEvents
{
        /// <summary>
        /// The effect whose events are wrapped; it is fixed at construction and shared by every
        /// observable built from this instance.
        /// </summary>
        private readonly LifecycleEffect _data;

        public RxLifecycleEffectEvents(LifecycleEffect data)
        {
            _data = data;
        }

        	public System.IObservable<System.EventArgs> Loaded
		=> System.Reactive.Linq.Observable.FromEvent<System.EventHandler, System.EventArgs>(eventHandler =>
		{
			return new System.EventHandler( (sender, e) =>
			{
				eventHandler(e);
			});
		}, x =>
		{
			_data.Loaded += x;
		}, x =>
		{
			_data.Loaded -= x;
		});

	public System.IObservable<System.EventArgs> Unloaded
		=> System.Reactive.Linq.Observable.FromEvent<System.EventHandler, System.EventArgs>(eventHandler =>
		{
			return new System.EventHandler( (sender, e) =>
			{
				eventHandler(e);
			});
		}, x =>
		{
			_data.Unloaded += x;
		}, x =>
		{
			_data.Unloaded -= x;
		});

}
}
