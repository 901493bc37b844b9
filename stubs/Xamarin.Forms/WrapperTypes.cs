// Stand-in for the Xamarin.Forms types the app's generated Rx event wrappers name (Shell, WebView, SwipeView, TableView, OpenGLView, ...): plain types with their events, nothing in the app shows them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public class BaseShellItem : NavigableElement
    {
        public event EventHandler Appearing;

        public event EventHandler Disappearing;
    }

    public class NavigableElement : Element
    {
    }

    public interface IShellController
    {
        event EventHandler FlyoutItemsChanged;

        event NotifyCollectionChangedEventHandler ItemsCollectionChanged;

        event EventHandler StructureChanged;
    }

    public interface IShellItemController
    {
        event NotifyCollectionChangedEventHandler ItemsCollectionChanged;
    }

    public interface IShellSectionController
    {
        event NotifyCollectionChangedEventHandler ItemsCollectionChanged;

        event EventHandler<NavigationRequestedEventArgs> NavigationRequested;
    }

    public interface IShellContentController
    {
        event EventHandler IsPageVisibleChanged;
    }

    public enum ShellNavigationSource
    {
        Unknown,
        Push,
        Pop,
        PopToRoot,
        Insert,
        Remove,
        ShellItemChanged,
        ShellSectionChanged,
        ShellContentChanged
    }

    public class ShellNavigationState
    {
        public ShellNavigationState(string location)
        {
            Location = new Uri(location, UriKind.RelativeOrAbsolute);
        }

        public Uri Location { get; }
    }

    public class ShellNavigatedEventArgs : EventArgs
    {
        public ShellNavigatedEventArgs(ShellNavigationState previous, ShellNavigationState current, ShellNavigationSource source)
        {
            Previous = previous;
            Current = current;
            Source = source;
        }

        public ShellNavigationState Current { get; }

        public ShellNavigationState Previous { get; }

        public ShellNavigationSource Source { get; }
    }

    public class ShellNavigatingEventArgs : EventArgs
    {
        public ShellNavigatingEventArgs(ShellNavigationState current, ShellNavigationState target, ShellNavigationSource source, bool canCancel)
        {
            Current = current;
            Target = target;
            Source = source;
            CanCancel = canCancel;
        }

        public ShellNavigationState Current { get; }

        public ShellNavigationState Target { get; }

        public ShellNavigationSource Source { get; }

        public bool CanCancel { get; }

        public bool Cancelled { get; private set; }

        public bool Cancel()
        {
            Cancelled = CanCancel;
            return Cancelled;
        }
    }

    /// <summary>
    /// Nothing in this stub raises these Shell events, and the class has no items, routes or
    /// navigation methods. In Xamarin.Forms the Shell raises them as navigation and its structure
    /// change.
    /// </summary>
    public class Shell : Page, IShellController
    {
        public event EventHandler<ShellNavigatedEventArgs> Navigated;

        public event EventHandler<ShellNavigatingEventArgs> Navigating;

        public event EventHandler FlyoutItemsChanged;

        public event NotifyCollectionChangedEventHandler ItemsCollectionChanged;

        public event EventHandler StructureChanged;
    }

    public class ListProxyChangedEventArgs : EventArgs
    {
        public ListProxyChangedEventArgs(IReadOnlyCollection<object> oldList, IReadOnlyCollection<object> newList)
        {
            OldList = oldList;
            NewList = newList;
        }

        public IReadOnlyCollection<object> NewList { get; }

        public IReadOnlyCollection<object> OldList { get; }
    }

    public interface ISearchHandlerController
    {
        event EventHandler<ListProxyChangedEventArgs> ListProxyChanged;
    }

    public class SearchHandler : BindableObject, ISearchHandlerController
    {
        public event EventHandler<ListProxyChangedEventArgs> ListProxyChanged;

        public event EventHandler<VisualElement.FocusRequestArgs> FocusChangeRequested;

        public event EventHandler<EventArgs> Focused;

        public event EventHandler<EventArgs> Unfocused;
    }

    public interface IListProxy : IReadOnlyCollection<object>
    {
        event NotifyCollectionChangedEventHandler CollectionChanged;

        object this[int index] { get; }
    }

    public abstract class WebViewSource : BindableObject
    {
    }

    public class UrlWebViewSource : WebViewSource
    {
        public string Url { get; set; }
    }

    public class HtmlWebViewSource : WebViewSource
    {
        public string Html { get; set; }

        public string BaseUrl { get; set; }
    }

    public enum WebNavigationEvent
    {
        Back = 1,
        Forward = 2,
        NewPage = 3,
        Refresh = 4
    }

    public enum WebNavigationResult
    {
        Success = 1,
        Cancel = 2,
        Timeout = 3,
        Failure = 4
    }

    public class WebNavigationEventArgs : EventArgs
    {
        protected WebNavigationEventArgs(WebNavigationEvent navigationEvent, WebViewSource source, string url)
        {
            NavigationEvent = navigationEvent;
            Source = source;
            Url = url;
        }

        public WebNavigationEvent NavigationEvent { get; }

        public WebViewSource Source { get; }

        public string Url { get; }
    }

    public class WebNavigatingEventArgs : WebNavigationEventArgs
    {
        public WebNavigatingEventArgs(WebNavigationEvent navigationEvent, WebViewSource source, string url)
            : base(navigationEvent, source, url)
        {
        }

        public bool Cancel { get; set; }
    }

    public class WebNavigatedEventArgs : WebNavigationEventArgs
    {
        public WebNavigatedEventArgs(WebNavigationEvent navigationEvent, WebViewSource source, string url, WebNavigationResult result)
            : base(navigationEvent, source, url)
        {
            Result = result;
        }

        public WebNavigationResult Result { get; }
    }

    public interface IWebViewController : IViewController
    {
        event EventHandler<EvalRequested> EvalRequested;

        event EventHandler GoBackRequested;

        event EventHandler GoForwardRequested;

        event EventHandler ReloadRequested;
    }

    /// <summary>
    /// Only the events exist here, and none is raised. There are no Eval, GoBack, GoForward or
    /// Reload methods, which in Xamarin.Forms raise EvalRequested and the matching request events.
    /// </summary>
    public class WebView : View, IWebViewController
    {
        public event EventHandler<WebNavigatingEventArgs> Navigating;

        public event EventHandler<WebNavigatedEventArgs> Navigated;

        public event EventHandler<EvalRequested> EvalRequested;

        public event EventHandler GoBackRequested;

        public event EventHandler GoForwardRequested;

        public event EventHandler ReloadRequested;
    }

    public class BaseSwipeEventArgs : EventArgs
    {
        public BaseSwipeEventArgs(SwipeDirection swipeDirection)
        {
            SwipeDirection = swipeDirection;
        }

        public SwipeDirection SwipeDirection { get; set; }
    }

    public class SwipeStartedEventArgs : BaseSwipeEventArgs
    {
        public SwipeStartedEventArgs(SwipeDirection swipeDirection)
            : base(swipeDirection)
        {
        }
    }

    public class SwipeChangingEventArgs : BaseSwipeEventArgs
    {
        public SwipeChangingEventArgs(SwipeDirection swipeDirection, double offset)
            : base(swipeDirection)
        {
            Offset = offset;
        }

        public double Offset { get; set; }
    }

    public class SwipeEndedEventArgs : BaseSwipeEventArgs
    {
        public SwipeEndedEventArgs(SwipeDirection swipeDirection, bool isOpen)
            : base(swipeDirection)
        {
            IsOpen = isOpen;
        }

        public bool IsOpen { get; set; }
    }

    public enum OpenSwipeItem
    {
        LeftItems,
        TopItems,
        RightItems,
        BottomItems
    }

    public class OpenRequestedEventArgs : EventArgs
    {
        public OpenRequestedEventArgs(OpenSwipeItem openSwipeItem, bool animated)
        {
            OpenSwipeItem = openSwipeItem;
            Animated = animated;
        }

        public OpenSwipeItem OpenSwipeItem { get; set; }

        public bool Animated { get; set; }
    }

    public class CloseRequestedEventArgs : EventArgs
    {
        public CloseRequestedEventArgs(bool animated)
        {
            Animated = animated;
        }

        public bool Animated { get; set; }
    }

    public interface ISwipeItem
    {
        event EventHandler<EventArgs> Invoked;

        bool IsVisible { get; set; }
    }

    public class SwipeItem : MenuItem, ISwipeItem
    {
        public event EventHandler<EventArgs> Invoked;

        public bool IsVisible { get; set; } = true;
    }

    public class SwipeItemView : ContentView, ISwipeItem
    {
        public event EventHandler<EventArgs> Invoked;
    }

    public class SwipeItems : Element, INotifyCollectionChanged
    {
        public event NotifyCollectionChangedEventHandler CollectionChanged;
    }

    /// <summary>
    /// Only the swipe events exist, and nothing raises them. There are no swipe item collections
    /// and no Open or Close methods, which in Xamarin.Forms raise OpenRequested and CloseRequested.
    /// </summary>
    [ContentProperty(nameof(Content))]
    public class SwipeView : ContentView
    {
        public event EventHandler<SwipeStartedEventArgs> SwipeStarted;

        public event EventHandler<SwipeChangingEventArgs> SwipeChanging;

        public event EventHandler<SwipeEndedEventArgs> SwipeEnded;

        public event EventHandler<OpenRequestedEventArgs> OpenRequested;

        public event EventHandler<CloseRequestedEventArgs> CloseRequested;
    }

    public class StateTriggerBase : BindableObject
    {
        public event EventHandler IsActiveChanged;
    }

    public interface ITableViewController
    {
        event EventHandler ModelChanged;

        TableModel Model { get; }
    }

    public class TableView : View, ITableViewController
    {
        public event EventHandler ModelChanged;

        /// <summary>
        /// A fresh empty TableModel that never changes, and ModelChanged is never raised. In
        /// Xamarin.Forms the model is derived from the table's Root.
        /// </summary>
        public TableModel Model { get; } = new TableModel();
    }

    public interface IOpenGlViewController : IViewController
    {
        event EventHandler DisplayRequested;
    }

    /// <summary>
    /// There is no Display method here, so DisplayRequested is never raised. In Xamarin.Forms,
    /// Display raises it.
    /// </summary>
    public sealed class OpenGLView : View, IOpenGlViewController
    {
        public event EventHandler DisplayRequested;
    }

    /// <summary>
    /// CollectionChanged is never raised here, and the inherited List&lt;object&gt; methods do not
    /// notify, so handlers see no adds or removes. The Xamarin.Forms class raises it for the
    /// changes of the collection it wraps.
    /// </summary>
    public class MarshalingObservableCollection : List<object>, INotifyCollectionChanged
    {
        public event NotifyCollectionChangedEventHandler CollectionChanged;
    }
}

namespace Xamarin.Forms.Internals
{
    public class EvalRequested : EventArgs
    {
        public EvalRequested(string script)
        {
            Script = script;
        }

        public string Script { get; }
    }

    public class TableModel
    {
        public event EventHandler<EventArg<object>> ItemLongPressed;

        public event EventHandler<EventArg<object>> ItemSelected;
    }

    public class ToolbarTracker
    {
        public event EventHandler CollectionChanged;
    }
}

namespace Xamarin.Forms.Shapes
{
    public abstract class Geometry : BindableObject
    {
    }

    public class GeometryGroup : Geometry
    {
        public event EventHandler InvalidateGeometryRequested;
    }
}
