/*
 * Exposes the events of Xamarin.Forms elements, cells, pages and controller interfaces as Rx
 * observables so callers can compose them with LINQ operators instead of attaching handlers by
 * hand. Each wrapper class holds the object passed to its constructor and, for each event, builds
 * an observable with Observable.FromEvent whose subscribe and dispose add and remove a handler on
 * that object. The conversion lambda drops the sender and forwards only the event args, so
 * subscribers see the args stream alone. Classes with a base pass the same object up, so inherited
 * and local observables watch one instance.
 */
using System;
using System.Collections.Specialized;
using System.Reactive.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    /// <summary>
    /// Wraps an Element's child and descendant events, and is the base that RxGradientBrushEvents
    /// extends.
    /// </summary>
    public class RxElementEvents : RxBindableObjectEvents
    {
        /// <summary>
        /// Held so the add and remove lambdas can reach the element's events after construction.
        /// </summary>
        private readonly Element _data;

        /// <summary>
        /// The same element goes to the base constructor and to the field, so observables from both
        /// levels track the same object.
        /// </summary>
        public RxElementEvents(Element data)
                : base(data) =>
                this._data = data;

        /// <summary>
        /// Each read of this property builds a new observable, and nothing is attached until
        /// Subscribe runs. Disposing the subscription detaches the handler, so an undisposed
        /// subscription keeps the handler on the element. The first lambda turns the observer
        /// callback into an EventHandler&lt;ElementEventArgs&gt; that ignores the sender.
        /// </summary>
        public IObservable<ElementEventArgs> ChildAdded =>
                Observable.FromEvent<EventHandler<ElementEventArgs>, ElementEventArgs>(
                    eventHandler => (sender, e) => eventHandler(e),
                    x => this._data.ChildAdded += x,
                    x => this._data.ChildAdded -= x);

        /// <summary>
        /// Same shape as ChildAdded; only the event differs, so args identify the removed child but
        /// not the parent that raised it.
        /// </summary>
        public IObservable<ElementEventArgs> ChildRemoved =>
                Observable.FromEvent<EventHandler<ElementEventArgs>, ElementEventArgs>(
                    eventHandler => (sender, e) => eventHandler(e),
                    x => this._data.ChildRemoved += x,
                    x => this._data.ChildRemoved -= x);

        /// <summary>
        /// Subscribes to DescendantAdded rather than ChildAdded, so additions deeper in the tree
        /// come through here as well.
        /// </summary>
        public IObservable<ElementEventArgs> DescendantAdded =>
                Observable.FromEvent<EventHandler<ElementEventArgs>, ElementEventArgs>(
                    eventHandler => (sender, e) => eventHandler(e),
                    x => this._data.DescendantAdded += x,
                    x => this._data.DescendantAdded -= x);

        /// <summary>
        /// Mirror of DescendantAdded for removals anywhere below the element.
        /// </summary>
        public IObservable<ElementEventArgs> DescendantRemoved =>
                Observable.FromEvent<EventHandler<ElementEventArgs>, ElementEventArgs>(
                    eventHandler => (sender, e) => eventHandler(e),
                    x => this._data.DescendantRemoved += x,
                    x => this._data.DescendantRemoved -= x);

        // Warn about PlatformSet being obsolete
        [Obsolete("PlatformSet is obsolete as of 3.5.0. Do not use this event.", false)]
        public IObservable<EventArgs> PlatformSet =>
                Observable.FromEvent<EventHandler, EventArgs>(
                    eventHandler => (sender, e) => eventHandler(e),
                    x => this._data.PlatformSet += x,
                    x => this._data.PlatformSet -= x);
    }
}

namespace Xamarin.Forms
{
    /// <summary>
    /// Adds Completed on top of the inherited input-view observables for an Entry.
    /// </summary>
    public class RxEntryEvents : RxInputViewEvents
    {
        /// <summary>
        /// Typed as Entry so Completed is reachable without a cast; the base keeps the same
        /// instance under its own type.
        /// </summary>
        private readonly Entry _data;

        public RxEntryEvents(Entry data)
                : base(data) =>
                this._data = data;

        /// <summary>
        /// Uses the non-generic EventHandler, so the element type is EventArgs and a value carries
        /// no data, only the fact that the event fired.
        /// </summary>
        public IObservable<EventArgs> Completed =>
                Observable.FromEvent<EventHandler, EventArgs>(
                    eventHandler => (sender, e) => eventHandler(e),
                    x => this._data.Completed += x,
                    x => this._data.Completed -= x);
    }
}

namespace Xamarin.Forms
{
    /// <summary>
    /// Wraps an EntryCell, building on the cell-level observables from its base.
    /// </summary>
    public class RxEntryCellEvents : RxCellEvents
    {
        private readonly EntryCell _data;

        /// <summary>
        /// Passing the cell to the base keeps cell events and Completed tied to one instance.
        /// </summary>
        public RxEntryCellEvents(EntryCell data)
                : base(data) =>
                this._data = data;

        /// <summary>
        /// Same pattern as the Entry wrapper's Completed, but bound to the cell's own event.
        /// </summary>
        public IObservable<EventArgs> Completed =>
                Observable.FromEvent<EventHandler, EventArgs>(
                    eventHandler => (sender, e) => eventHandler(e),
                    x => this._data.Completed += x,
                    x => this._data.Completed -= x);
    }
}

namespace Xamarin.Forms
{
    /// <summary>
    /// Wraps a FlyoutPage, adding back-button and presentation observables to the page ones.
    /// </summary>
    public class RxFlyoutPageEvents : RxPageEvents
    {
        private readonly FlyoutPage _data;

        public RxFlyoutPageEvents(FlyoutPage data)
                : base(data) =>
                this._data = data;

        /// <summary>
        /// The args object reaches observers inside the handler call, so a change a subscriber
        /// makes to it is seen by the raiser only while the observer still runs synchronously,
        /// before any ObserveOn moves it to another context.
        /// </summary>
        public IObservable<BackButtonPressedEventArgs> BackButtonPressed =>
                Observable.FromEvent<EventHandler<BackButtonPressedEventArgs>, BackButtonPressedEventArgs>(
                    eventHandler => (sender, e) => eventHandler(e),
                    x => this._data.BackButtonPressed += x,
                    x => this._data.BackButtonPressed -= x);

        /// <summary>
        /// Fires as an EventArgs signal; subscribers that need the new state read it from the page
        /// rather than from the value.
        /// </summary>
        public IObservable<EventArgs> IsPresentedChanged =>
                Observable.FromEvent<EventHandler, EventArgs>(
                    eventHandler => (sender, e) => eventHandler(e),
                    x => this._data.IsPresentedChanged += x,
                    x => this._data.IsPresentedChanged -= x);
    }
}

namespace Xamarin.Forms
{
    /// <summary>
    /// Extends the element wrapper, so a brush also exposes child and descendant observables.
    /// </summary>
    public class RxGradientBrushEvents : RxElementEvents
    {
        private readonly GradientBrush _data;

        public RxGradientBrushEvents(GradientBrush data)
                : base(data) =>
                this._data = data;

        /// <summary>
        /// Non-generic handler, so each value is only a signal.
        /// </summary>
        public IObservable<EventArgs> InvalidateGradientBrushRequested =>
                Observable.FromEvent<EventHandler, EventArgs>(
                    eventHandler => (sender, e) => eventHandler(e),
                    x => this._data.InvalidateGradientBrushRequested += x,
                    x => this._data.InvalidateGradientBrushRequested -= x);
    }
}

namespace Xamarin.Forms
{
    /// <summary>
    /// Has no base class, so ForceUpdateSizeRequested is the only observable it offers.
    /// </summary>
    public class RxICellControllerEvents
    {
        private readonly ICellController _data;

        /// <summary>
        /// Stores the controller without a null check; a null only fails later, when a subscription
        /// runs the add lambda.
        /// </summary>
        public RxICellControllerEvents(ICellController data) =>
                this._data = data;

        /// <summary>
        /// Handler attachment happens per subscription, and one property read can be subscribed
        /// many times.
        /// </summary>
        public IObservable<EventArgs> ForceUpdateSizeRequested =>
                Observable.FromEvent<EventHandler, EventArgs>(
                    eventHandler => (sender, e) => eventHandler(e),
                    x => this._data.ForceUpdateSizeRequested += x,
                    x => this._data.ForceUpdateSizeRequested -= x);
    }
}

namespace Xamarin.Forms
{
    /// <summary>
    /// Standalone wrapper for an IDefinition's single SizeChanged event.
    /// </summary>
    public class RxIDefinitionEvents
    {
        private readonly IDefinition _data;

        public RxIDefinitionEvents(IDefinition data) =>
                this._data = data;

        /// <summary>
        /// Each notification is a bare EventArgs, so the new size has to be read from the
        /// definition.
        /// </summary>
        public IObservable<EventArgs> SizeChanged =>
                Observable.FromEvent<EventHandler, EventArgs>(
                    eventHandler => (sender, e) => eventHandler(e),
                    x => this._data.SizeChanged += x,
                    x => this._data.SizeChanged -= x);
    }
}

namespace Xamarin.Forms
{
    /// <summary>
    /// Standalone wrapper around IElementController exposing only PlatformSet.
    /// </summary>
    public class RxIElementControllerEvents
    {
        private readonly IElementController _data;

        /// <summary>
        /// The controller is kept as given for the add and remove lambdas.
        /// </summary>
        public RxIElementControllerEvents(IElementController data) =>
                this._data = data;

        // Warn about PlatformSet being obsolete
        [Obsolete("PlatformSet is obsolete as of 3.5.0. Do not use this event.", false)]
        public IObservable<EventArgs> PlatformSet =>
                Observable.FromEvent<EventHandler, EventArgs>(
                    eventHandler => (sender, e) => eventHandler(e),
                    x => this._data.PlatformSet += x,
                    x => this._data.PlatformSet -= x);
    }
}

namespace Xamarin.Forms
{
    /// <summary>
    /// Standalone counterpart to the flyout page wrapper, bound to the controller interface instead
    /// of the page.
    /// </summary>
    public class RxIFlyoutPageControllerEvents
    {
        private readonly IFlyoutPageController _data;

        public RxIFlyoutPageControllerEvents(IFlyoutPageController data) =>
                this._data = data;

        /// <summary>
        /// Same conversion as the page-level BackButtonPressed, reached through
        /// IFlyoutPageController.
        /// </summary>
        public IObservable<BackButtonPressedEventArgs> BackButtonPressed =>
                Observable.FromEvent<EventHandler<BackButtonPressedEventArgs>, BackButtonPressedEventArgs>(
                    eventHandler => (sender, e) => eventHandler(e),
                    x => this._data.BackButtonPressed += x,
                    x => this._data.BackButtonPressed -= x);
    }
}

namespace Xamarin.Forms
{
    /// <summary>
    /// Wraps an ILayout so LayoutChanged can be observed.
    /// </summary>
    public class RxILayoutEvents
    {
        private readonly ILayout _data;

        public RxILayoutEvents(ILayout data) =>
                this._data = data;

        /// <summary>
        /// Subscribers get EventArgs only and must query the layout for anything more.
        /// </summary>
        public IObservable<EventArgs> LayoutChanged =>
                Observable.FromEvent<EventHandler, EventArgs>(
                    eventHandler => (sender, e) => eventHandler(e),
                    x => this._data.LayoutChanged += x,
                    x => this._data.LayoutChanged -= x);
    }
}

namespace Xamarin.Forms
{
    /// <summary>
    /// Wraps an IListProxy's collection-change notifications.
    /// </summary>
    public class RxIListProxyEvents
    {
        private readonly IListProxy _data;

        public RxIListProxyEvents(IListProxy data) =>
                this._data = data;

        /// <summary>
        /// The delegate type is NotifyCollectionChangedEventHandler, not EventHandler&lt;T&gt;, so
        /// it is the first type argument and the conversion lambda must produce that delegate.
        /// </summary>
        public IObservable<NotifyCollectionChangedEventArgs> CollectionChanged =>
                Observable.FromEvent<NotifyCollectionChangedEventHandler, NotifyCollectionChangedEventArgs>(
                    eventHandler => (sender, e) => eventHandler(e),
                    x => this._data.CollectionChanged += x,
                    x => this._data.CollectionChanged -= x);
    }
}

namespace Xamarin.Forms
{
    /// <summary>
    /// Exposes scroll requests from an IListViewController.
    /// </summary>
    public class RxIListViewControllerEvents
    {
        private readonly IListViewController _data;

        public RxIListViewControllerEvents(IListViewController data) =>
                this._data = data;

        /// <summary>
        /// Each value is the args the controller passed when it raised ScrollToRequested.
        /// </summary>
        public IObservable<ScrollToRequestedEventArgs> ScrollToRequested =>
                Observable.FromEvent<EventHandler<ScrollToRequestedEventArgs>, ScrollToRequestedEventArgs>(
                    eventHandler => (sender, e) => eventHandler(e),
                    x => this._data.ScrollToRequested += x,
                    x => this._data.ScrollToRequested -= x);
    }
}

namespace Xamarin.Forms
{
    /// <summary>
    /// Wraps an ImageButton, adding click and press observables to the visual element ones.
    /// </summary>
    public class RxImageButtonEvents : RxVisualElementEvents
    {
        private readonly ImageButton _data;

        public RxImageButtonEvents(ImageButton data)
                : base(data) =>
                this._data = data;

        /// <summary>
        /// Each of the three button events has its own observable and handler; combining them is
        /// left to the subscriber, e.g. with Merge.
        /// </summary>
        public IObservable<EventArgs> Clicked =>
                Observable.FromEvent<EventHandler, EventArgs>(
                    eventHandler => (sender, e) => eventHandler(e),
                    x => this._data.Clicked += x,
                    x => this._data.Clicked -= x);

        /// <summary>
        /// Separate from Clicked, so subscribing here does not attach anything to Clicked.
        /// </summary>
        public IObservable<EventArgs> Pressed =>
                Observable.FromEvent<EventHandler, EventArgs>(
                    eventHandler => (sender, e) => eventHandler(e),
                    x => this._data.Pressed += x,
                    x => this._data.Pressed -= x);

        /// <summary>
        /// Paired with Pressed; values arrive in the order the button raises the two events.
        /// </summary>
        public IObservable<EventArgs> Released =>
                Observable.FromEvent<EventHandler, EventArgs>(
                    eventHandler => (sender, e) => eventHandler(e),
                    x => this._data.Released += x,
                    x => this._data.Released -= x);
    }
}

namespace Xamarin.Forms
{
    // Warn about IMasterDetailPageController being obsolete
    [Obsolete("IMasterDetailPageController is obsolete as of version 5.0.0. Please use IFlyoutPageController instead.", false)]
    public class RxIMasterDetailPageControllerEvents
    {
        /// <summary>
        /// Held under the obsolete interface type, so code using this wrapper gets the same
        /// obsolete warning.
        /// </summary>
        private readonly IMasterDetailPageController _data;

        public RxIMasterDetailPageControllerEvents(IMasterDetailPageController data) =>
                this._data = data;

        /// <summary>
        /// Same conversion as the IFlyoutPageController version, on the older interface.
        /// </summary>
        public IObservable<BackButtonPressedEventArgs> BackButtonPressed =>
                Observable.FromEvent<EventHandler<BackButtonPressedEventArgs>, BackButtonPressedEventArgs>(
                    eventHandler => (sender, e) => eventHandler(e),
                    x => this._data.BackButtonPressed += x,
                    x => this._data.BackButtonPressed -= x);
    }
}

namespace Xamarin.Forms
{
    /// <summary>
    /// Exposes the five navigation requests of an INavigationPageController, each as its own
    /// observable.
    /// </summary>
    public class RxINavigationPageControllerEvents
    {
        private readonly INavigationPageController _data;

        public RxINavigationPageControllerEvents(INavigationPageController data) =>
                this._data = data;

        /// <summary>
        /// Each navigation observable forwards the args as given, so subscribers read the request
        /// details from them.
        /// </summary>
        public IObservable<Internals.NavigationRequestedEventArgs> InsertPageBeforeRequested =>
                Observable.FromEvent<EventHandler<Internals.NavigationRequestedEventArgs>, Internals.NavigationRequestedEventArgs>(
                    eventHandler => (sender, e) => eventHandler(e),
                    x => this._data.InsertPageBeforeRequested += x,
                    x => this._data.InsertPageBeforeRequested -= x);

        /// <summary>
        /// Separate handler from PushRequested, so each kind of request is observed on its own.
        /// </summary>
        public IObservable<Internals.NavigationRequestedEventArgs> PopRequested =>
                Observable.FromEvent<EventHandler<Internals.NavigationRequestedEventArgs>, Internals.NavigationRequestedEventArgs>(
                    eventHandler => (sender, e) => eventHandler(e),
                    x => this._data.PopRequested += x,
                    x => this._data.PopRequested -= x);

        /// <summary>
        /// Distinct from PopRequested; both stay separate observables.
        /// </summary>
        public IObservable<Internals.NavigationRequestedEventArgs> PopToRootRequested =>
                Observable.FromEvent<EventHandler<Internals.NavigationRequestedEventArgs>, Internals.NavigationRequestedEventArgs>(
                    eventHandler => (sender, e) => eventHandler(e),
                    x => this._data.PopToRootRequested += x,
                    x => this._data.PopToRootRequested -= x);

        /// <summary>
        /// Subscribing here attaches only to PushRequested.
        /// </summary>
        public IObservable<Internals.NavigationRequestedEventArgs> PushRequested =>
                Observable.FromEvent<EventHandler<Internals.NavigationRequestedEventArgs>, Internals.NavigationRequestedEventArgs>(
                    eventHandler => (sender, e) => eventHandler(e),
                    x => this._data.PushRequested += x,
                    x => this._data.PushRequested -= x);

        /// <summary>
        /// Last of the five; like the others it forwards args without the sender.
        /// </summary>
        public IObservable<Internals.NavigationRequestedEventArgs> RemovePageRequested =>
                Observable.FromEvent<EventHandler<Internals.NavigationRequestedEventArgs>, Internals.NavigationRequestedEventArgs>(
                    eventHandler => (sender, e) => eventHandler(e),
                    x => this._data.RemovePageRequested += x,
                    x => this._data.RemovePageRequested -= x);
    }
}

namespace Xamarin.Forms
{
    /// <summary>
    /// Base for the Entry wrapper, adding TextChanged to the visual element observables.
    /// </summary>
    public class RxInputViewEvents : RxVisualElementEvents
    {
        private readonly InputView _data;

        public RxInputViewEvents(InputView data)
                : base(data) =>
                this._data = data;

        /// <summary>
        /// Each value is the TextChangedEventArgs the view raised, passed through unchanged.
        /// </summary>
        public IObservable<TextChangedEventArgs> TextChanged =>
                Observable.FromEvent<EventHandler<TextChangedEventArgs>, TextChangedEventArgs>(
                    eventHandler => (sender, e) => eventHandler(e),
                    x => this._data.TextChanged += x,
                    x => this._data.TextChanged -= x);
    }
}

namespace Xamarin.Forms
{
    /// <summary>
    /// Standalone wrapper for an IOpenGlViewController's DisplayRequested event.
    /// </summary>
    public class RxIOpenGlViewControllerEvents
    {
        private readonly IOpenGlViewController _data;

        public RxIOpenGlViewControllerEvents(IOpenGlViewController data) =>
                this._data = data;

        /// <summary>
        /// Signal-only stream; values carry no data.
        /// </summary>
        public IObservable<EventArgs> DisplayRequested =>
                Observable.FromEvent<EventHandler, EventArgs>(
                    eventHandler => (sender, e) => eventHandler(e),
                    x => this._data.DisplayRequested += x,
                    x => this._data.DisplayRequested -= x);
    }
}

namespace Xamarin.Forms
{
    /// <summary>
    /// Exposes scroll requests from an IScrollViewController.
    /// </summary>
    public class RxIScrollViewControllerEvents
    {
        private readonly IScrollViewController _data;

        public RxIScrollViewControllerEvents(IScrollViewController data) =>
                this._data = data;

        /// <summary>
        /// Same args type as the list view version, but bound to the scroll view controller's
        /// event.
        /// </summary>
        public IObservable<ScrollToRequestedEventArgs> ScrollToRequested =>
                Observable.FromEvent<EventHandler<ScrollToRequestedEventArgs>, ScrollToRequestedEventArgs>(
                    eventHandler => (sender, e) => eventHandler(e),
                    x => this._data.ScrollToRequested += x,
                    x => this._data.ScrollToRequested -= x);
    }
}
