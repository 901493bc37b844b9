/*
 * Gives several toolkit views an Events() extension that returns a wrapper exposing their events
 * as Rx observables. Each wrapper stores the view and also hands it to an Xamarin.Forms base
 * wrapper, so the base's observables are reachable from the same object. Every property follows
 * one pattern: a conversion lambda builds a delegate of the event's exact type that drops the
 * sender and forwards the args to Rx, and add and remove lambdas attach and detach it on subscribe
 * and dispose. Each property read builds a new cold observable, and nothing touches the view until
 * Subscribe is called.
 */
using Xamarin.CommunityToolkit.Effects;
using Xamarin.CommunityToolkit.UI.Views;
using System;

namespace Xamarin.CommunityToolkit.UI.Views {
/// <summary>
/// Overload resolution uses the compile-time type of item, so the wrapper returned depends on how
/// the view is typed at the call site, not on its runtime type.
/// </summary>
public static class EventExtensions { 	public static RxBasePopupEvents Events(this BasePopup item) => new RxBasePopupEvents(item);
	public static RxCameraViewEvents Events(this CameraView item) => new RxCameraViewEvents(item);
	public static RxDrawingViewEvents Events(this DrawingView item) => new RxDrawingViewEvents(item);
	public static RxExpanderEvents Events(this Expander item) => new RxExpanderEvents(item);
	public static RxMediaElementEvents Events(this MediaElement item) => new RxMediaElementEvents(item);
	public static RxRangeSliderEvents Events(this RangeSlider item) => new RxRangeSliderEvents(item);
	public static RxShieldEvents Events(this Shield item) => new RxShieldEvents(item);
	public static RxTabViewEvents Events(this TabView item) => new RxTabViewEvents(item);
	public static RxTabViewItemEvents Events(this TabViewItem item) => new RxTabViewItemEvents(item);
}

/// <summary>
/// Wraps a BasePopup, and the constructor also passes the popup to RxVisualElementEvents, so one
/// instance exposes both the popup's own events and whatever the base wrapper provides.
/// </summary>
public class RxBasePopupEvents : Xamarin.Forms.RxVisualElementEvents
{
        private readonly BasePopup _data;

        public RxBasePopupEvents(BasePopup data) : base(data)
        {
            _data = data;
        }

        	/// <summary>
        	/// Emits the PopupDismissedEventArgs of each dismissal while subscribed; FromEvent
        	/// keeps no history, so a subscription made after the popup was dismissed receives
        	/// nothing from that earlier event.
        	/// </summary>
        	public System.IObservable<PopupDismissedEventArgs> Dismissed
		=> System.Reactive.Linq.Observable.FromEvent<System.EventHandler<PopupDismissedEventArgs>, PopupDismissedEventArgs>(eventHandler =>
		{
			return new System.EventHandler<PopupDismissedEventArgs>( (sender, e) =>
			{
				eventHandler(e);
			});
		}, x =>
		{
			_data.Dismissed += x;
		}, x =>
		{
			_data.Dismissed -= x;
		});

	public System.IObservable<PopupOpenedEventArgs> Opened
		=> System.Reactive.Linq.Observable.FromEvent<System.EventHandler<PopupOpenedEventArgs>, PopupOpenedEventArgs>(eventHandler =>
		{
			return new System.EventHandler<PopupOpenedEventArgs>( (sender, e) =>
			{
				eventHandler(e);
			});
		}, x =>
		{
			_data.Opened += x;
		}, x =>
		{
			_data.Opened -= x;
		});

}

/// <summary>
/// Wraps a CameraView; like the popup wrapper, it passes the view to RxVisualElementEvents as well.
/// </summary>
public class RxCameraViewEvents : Xamarin.Forms.RxVisualElementEvents
{
        private readonly CameraView _data;

        public RxCameraViewEvents(CameraView data) : base(data)
        {
            _data = data;
        }

        	public System.IObservable<MediaCapturedEventArgs> MediaCaptured
		=> System.Reactive.Linq.Observable.FromEvent<System.EventHandler<MediaCapturedEventArgs>, MediaCapturedEventArgs>(eventHandler =>
		{
			return new System.EventHandler<MediaCapturedEventArgs>( (sender, e) =>
			{
				eventHandler(e);
			});
		}, x =>
		{
			_data.MediaCaptured += x;
		}, x =>
		{
			_data.MediaCaptured -= x;
		});

	/// <summary>
	/// The event payload is a plain string rather than an EventArgs object, so the observable
	/// yields that string directly to subscribers.
	/// </summary>
	public System.IObservable<string> MediaCaptureFailed
		=> System.Reactive.Linq.Observable.FromEvent<System.EventHandler<string>, string>(eventHandler =>
		{
			return new System.EventHandler<string>( (sender, e) =>
			{
				eventHandler(e);
			});
		}, x =>
		{
			_data.MediaCaptureFailed += x;
		}, x =>
		{
			_data.MediaCaptureFailed -= x;
		});

	/// <summary>
	/// Yields the bool carried by OnAvailable each time the event fires; repeated equal values are
	/// passed on unfiltered, so two true raises produce two true notifications.
	/// </summary>
	public System.IObservable<bool> OnAvailable
		=> System.Reactive.Linq.Observable.FromEvent<System.EventHandler<bool>, bool>(eventHandler =>
		{
			return new System.EventHandler<bool>( (sender, e) =>
			{
				eventHandler(e);
			});
		}, x =>
		{
			_data.OnAvailable += x;
		}, x =>
		{
			_data.OnAvailable -= x;
		});

}

/// <summary>
/// Wraps a DrawingView and passes it to RxVisualElementEvents too.
/// </summary>
public class RxDrawingViewEvents : Xamarin.Forms.RxVisualElementEvents
{
        private readonly DrawingView _data;

        public RxDrawingViewEvents(DrawingView data) : base(data)
        {
            _data = data;
        }

        	/// <summary>
        	/// Yields the args of each completed line only while a subscription is active.
        	/// </summary>
        	public System.IObservable<DrawingLineCompletedEventArgs> DrawingLineCompleted
		=> System.Reactive.Linq.Observable.FromEvent<System.EventHandler<DrawingLineCompletedEventArgs>, DrawingLineCompletedEventArgs>(eventHandler =>
		{
			return new System.EventHandler<DrawingLineCompletedEventArgs>( (sender, e) =>
			{
				eventHandler(e);
			});
		}, x =>
		{
			_data.DrawingLineCompleted += x;
		}, x =>
		{
			_data.DrawingLineCompleted -= x;
		});

}

/// <summary>
/// Unlike the popup, camera, drawing and media wrappers, this one derives from RxLayoutEvents, and
/// the Expander is passed to that base constructor.
/// </summary>
public class RxExpanderEvents : Xamarin.Forms.RxLayoutEvents
{
        private readonly Expander _data;

        public RxExpanderEvents(Expander data) : base(data)
        {
            _data = data;
        }

        	/// <summary>
        	/// Tapped uses the non-generic EventHandler, so subscribers get only an EventArgs
        	/// instance and must keep their own reference to the Expander to read its state.
        	/// </summary>
        	public System.IObservable<System.EventArgs> Tapped
		=> System.Reactive.Linq.Observable.FromEvent<System.EventHandler, System.EventArgs>(eventHandler =>
		{
			return new System.EventHandler( (sender, e) =>
			{
				eventHandler(e);
			});
		}, x =>
		{
			_data.Tapped += x;
		}, x =>
		{
			_data.Tapped -= x;
		});

}

/// <summary>
/// Wraps a MediaElement; its four observables all use the non-generic EventHandler and emit plain
/// EventArgs.
/// </summary>
public class RxMediaElementEvents : Xamarin.Forms.RxVisualElementEvents
{
        private readonly MediaElement _data;

        public RxMediaElementEvents(MediaElement data) : base(data)
        {
            _data = data;
        }

        	public System.IObservable<System.EventArgs> MediaEnded
		=> System.Reactive.Linq.Observable.FromEvent<System.EventHandler, System.EventArgs>(eventHandler =>
		{
			return new System.EventHandler( (sender, e) =>
			{
				eventHandler(e);
			});
		}, x =>
		{
			_data.MediaEnded += x;
		}, x =>
		{
			_data.MediaEnded -= x;
		});

	/// <summary>
	/// MediaFailed also carries only EventArgs, so no error detail reaches subscribers through this
	/// sequence.
	/// </summary>
	public System.IObservable<System.EventArgs> MediaFailed
		=> System.Reactive.Linq.Observable.FromEvent<System.EventHandler, System.EventArgs>(eventHandler =>
		{
			return new System.EventHandler( (sender, e) =>
			{
				eventHandler(e);
			});
		}, x =>
		{
			_data.MediaFailed += x;
		}, x =>
		{
			_data.MediaFailed -= x;
		});

	public System.IObservable<System.EventArgs> MediaOpened
		=> System.Reactive.Linq.Observable.FromEvent<System.EventHandler, System.EventArgs>(eventHandler =>
		{
			return new System.EventHandler( (sender, e) =>
			{
				eventHandler(e);
			});
		}, x =>
		{
			_data.MediaOpened += x;
		}, x =>
		{
			_data.MediaOpened -= x;
		});

	public System.IObservable<System.EventArgs> SeekCompleted
		=> System.Reactive.Linq.Observable.FromEvent<System.EventHandler, System.EventArgs>(eventHandler =>
		{
			return new System.EventHandler( (sender, e) =>
			{
				eventHandler(e);
			});
		}, x =>
		{
			_data.SeekCompleted += x;
		}, x =>
		{
			_data.SeekCompleted -= x;
		});

}

/// <summary>
/// All nine observables here are typed as plain EventArgs and drop the sender, so a subscriber that
/// needs the lower or upper value must keep its own reference to the RangeSlider.
/// </summary>
public class RxRangeSliderEvents : Xamarin.Forms.RxLayoutEvents
{
        private readonly RangeSlider _data;

        public RxRangeSliderEvents(RangeSlider data) : base(data)
        {
            _data = data;
        }

        	/// <summary>
        	/// Each property read returns a new observable, so reading DragCompleted twice and
        	/// subscribing to each result attaches two separate handlers to the slider.
        	/// </summary>
        	public System.IObservable<System.EventArgs> DragCompleted
		=> System.Reactive.Linq.Observable.FromEvent<System.EventHandler, System.EventArgs>(eventHandler =>
		{
			return new System.EventHandler( (sender, e) =>
			{
				eventHandler(e);
			});
		}, x =>
		{
			_data.DragCompleted += x;
		}, x =>
		{
			_data.DragCompleted -= x;
		});

	public System.IObservable<System.EventArgs> DragStarted
		=> System.Reactive.Linq.Observable.FromEvent<System.EventHandler, System.EventArgs>(eventHandler =>
		{
			return new System.EventHandler( (sender, e) =>
			{
				eventHandler(e);
			});
		}, x =>
		{
			_data.DragStarted += x;
		}, x =>
		{
			_data.DragStarted -= x;
		});

	/// <summary>
	/// The Lower and Upper variants map to separate events on the slider, so subscribing here does
	/// not observe DragStarted or DragCompleted.
	/// </summary>
	public System.IObservable<System.EventArgs> LowerDragCompleted
		=> System.Reactive.Linq.Observable.FromEvent<System.EventHandler, System.EventArgs>(eventHandler =>
		{
			return new System.EventHandler( (sender, e) =>
			{
				eventHandler(e);
			});
		}, x =>
		{
			_data.LowerDragCompleted += x;
		}, x =>
		{
			_data.LowerDragCompleted -= x;
		});

	public System.IObservable<System.EventArgs> LowerDragStarted
		=> System.Reactive.Linq.Observable.FromEvent<System.EventHandler, System.EventArgs>(eventHandler =>
		{
			return new System.EventHandler( (sender, e) =>
			{
				eventHandler(e);
			});
		}, x =>
		{
			_data.LowerDragStarted += x;
		}, x =>
		{
			_data.LowerDragStarted -= x;
		});

	public System.IObservable<System.EventArgs> LowerValueChanged
		=> System.Reactive.Linq.Observable.FromEvent<System.EventHandler, System.EventArgs>(eventHandler =>
		{
			return new System.EventHandler( (sender, e) =>
			{
				eventHandler(e);
			});
		}, x =>
		{
			_data.LowerValueChanged += x;
		}, x =>
		{
			_data.LowerValueChanged -= x;
		});

	public System.IObservable<System.EventArgs> UpperDragCompleted
		=> System.Reactive.Linq.Observable.FromEvent<System.EventHandler, System.EventArgs>(eventHandler =>
		{
			return new System.EventHandler( (sender, e) =>
			{
				eventHandler(e);
			});
		}, x =>
		{
			_data.UpperDragCompleted += x;
		}, x =>
		{
			_data.UpperDragCompleted -= x;
		});

	public System.IObservable<System.EventArgs> UpperDragStarted
		=> System.Reactive.Linq.Observable.FromEvent<System.EventHandler, System.EventArgs>(eventHandler =>
		{
			return new System.EventHandler( (sender, e) =>
			{
				eventHandler(e);
			});
		}, x =>
		{
			_data.UpperDragStarted += x;
		}, x =>
		{
			_data.UpperDragStarted -= x;
		});

	public System.IObservable<System.EventArgs> UpperValueChanged
		=> System.Reactive.Linq.Observable.FromEvent<System.EventHandler, System.EventArgs>(eventHandler =>
		{
			return new System.EventHandler( (sender, e) =>
			{
				eventHandler(e);
			});
		}, x =>
		{
			_data.UpperValueChanged += x;
		}, x =>
		{
			_data.UpperValueChanged -= x;
		});

	public System.IObservable<System.EventArgs> ValueChanged
		=> System.Reactive.Linq.Observable.FromEvent<System.EventHandler, System.EventArgs>(eventHandler =>
		{
			return new System.EventHandler( (sender, e) =>
			{
				eventHandler(e);
			});
		}, x =>
		{
			_data.ValueChanged += x;
		}, x =>
		{
			_data.ValueChanged -= x;
		});

}

/// <summary>
/// Wraps a Shield and passes it to RxLayoutEvents, as the Expander wrapper does.
/// </summary>
public class RxShieldEvents : Xamarin.Forms.RxLayoutEvents
{
        private readonly Shield _data;

        public RxShieldEvents(Shield data) : base(data)
        {
            _data = data;
        }

        	/// <summary>
        	/// Same shape as the Expander's Tapped: plain EventArgs, sender discarded.
        	/// </summary>
        	public System.IObservable<System.EventArgs> Tapped
		=> System.Reactive.Linq.Observable.FromEvent<System.EventHandler, System.EventArgs>(eventHandler =>
		{
			return new System.EventHandler( (sender, e) =>
			{
				eventHandler(e);
			});
		}, x =>
		{
			_data.Tapped += x;
		}, x =>
		{
			_data.Tapped -= x;
		});

}

/// <summary>
/// Both TabView events use delegate types nested in TabView rather than EventHandler&lt;T&gt;, so
/// FromEvent is given those delegate types explicitly and the conversion lambda must build exactly
/// that type for += to compile.
/// </summary>
public class RxTabViewEvents : Xamarin.Forms.RxLayoutEvents
{
        private readonly TabView _data;

        public RxTabViewEvents(TabView data) : base(data)
        {
            _data = data;
        }

        	/// <summary>
        	/// Yields the ItemsViewScrolledEventArgs of each TabView scroll event while subscribed.
        	/// </summary>
        	public System.IObservable<Xamarin.Forms.ItemsViewScrolledEventArgs> Scrolled
		=> System.Reactive.Linq.Observable.FromEvent<TabView.TabViewScrolledEventHandler, Xamarin.Forms.ItemsViewScrolledEventArgs>(eventHandler =>
		{
			return new TabView.TabViewScrolledEventHandler( (sender, e) =>
			{
				eventHandler(e);
			});
		}, x =>
		{
			_data.Scrolled += x;
		}, x =>
		{
			_data.Scrolled -= x;
		});

	/// <summary>
	/// Yields TabSelectionChangedEventArgs for each selection change; the TabView itself is not
	/// part of the value.
	/// </summary>
	public System.IObservable<TabSelectionChangedEventArgs> SelectionChanged
		=> System.Reactive.Linq.Observable.FromEvent<TabView.TabSelectionChangedEventHandler, TabSelectionChangedEventArgs>(eventHandler =>
		{
			return new TabView.TabSelectionChangedEventHandler( (sender, e) =>
			{
				eventHandler(e);
			});
		}, x =>
		{
			_data.SelectionChanged += x;
		}, x =>
		{
			_data.SelectionChanged -= x;
		});

}

/// <summary>
/// Wraps a single TabViewItem and passes it to RxLayoutEvents.
/// </summary>
public class RxTabViewItemEvents : Xamarin.Forms.RxLayoutEvents
{
        private readonly TabViewItem _data;

        public RxTabViewItemEvents(TabViewItem data) : base(data)
        {
            _data = data;
        }

        	/// <summary>
        	/// TabTapped likewise relies on the delegate type nested in TabViewItem; only the
        	/// TabTappedEventArgs reach the subscriber.
        	/// </summary>
        	public System.IObservable<TabTappedEventArgs> TabTapped
		=> System.Reactive.Linq.Observable.FromEvent<TabViewItem.TabTappedEventHandler, TabTappedEventArgs>(eventHandler =>
		{
			return new TabViewItem.TabTappedEventHandler( (sender, e) =>
			{
				eventHandler(e);
			});
		}, x =>
		{
			_data.TabTapped += x;
		}, x =>
		{
			_data.TabTapped -= x;
		});

}
}
