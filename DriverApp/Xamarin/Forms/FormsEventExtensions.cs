/*
 * Adds an Events() extension method for many Xamarin.Forms types. Each overload returns a newly
 * constructed Rx*Events object built around the instance it is called on. The overloads differ
 * only in parameter type, so C# picks the one that best matches the receiver's static type at the
 * call site, not its runtime type. No state is kept: every call allocates a fresh object, so two
 * calls on the same element give two separate objects.
 */
using System;

namespace Xamarin.Forms
{
    public static class EventExtensions
    {
        /// <summary>
        /// Application derives from Element, and resolution happens at compile time. An Application
        /// held in a variable typed as Element therefore gets RxElementEvents from the Element
        /// overload, not this one.
        /// </summary>
        public static RxApplicationEvents Events(this Application item) => new RxApplicationEvents(item);

        public static RxBaseShellItemEvents Events(this BaseShellItem item) => new RxBaseShellItemEvents(item);

        /// <summary>
        /// BindableObject is a base of most types here, so this overload is the fallback for any
        /// bindable receiver whose static type has no nearer match. For example, a Button typed as
        /// BindableObject yields RxBindableObjectEvents, not RxButtonEvents.
        /// </summary>
        public static RxBindableObjectEvents Events(this BindableObject item) => new RxBindableObjectEvents(item);

        /// <summary>
        /// For a variable typed as Button, this overload wins by identity conversion over the
        /// VisualElement, Element and BindableObject overloads, which also apply.
        /// </summary>
        public static RxButtonEvents Events(this Button item) => new RxButtonEvents(item);

        public static RxCarouselViewEvents Events(this CarouselView item) => new RxCarouselViewEvents(item);

        public static RxCellEvents Events(this Cell item) => new RxCellEvents(item);

        public static RxCheckBoxEvents Events(this CheckBox item) => new RxCheckBoxEvents(item);

        public static RxChildGestureRecognizerEvents Events(this ChildGestureRecognizer item) => new RxChildGestureRecognizerEvents(item);

        public static RxClickGestureRecognizerEvents Events(this ClickGestureRecognizer item) => new RxClickGestureRecognizerEvents(item);

        public static RxColumnDefinitionEvents Events(this ColumnDefinition item) => new RxColumnDefinitionEvents(item);

        /// <summary>
        /// Command is not a visual element, so it has its own overload; a Command&lt;T&gt; receiver
        /// also resolves here because Command&lt;T&gt; derives from Command.
        /// </summary>
        public static RxCommandEvents Events(this Command item) => new RxCommandEvents(item);

        public static RxDatePickerEvents Events(this DatePicker item) => new RxDatePickerEvents(item);

        public static RxDragGestureRecognizerEvents Events(this DragGestureRecognizer item) => new RxDragGestureRecognizerEvents(item);

        public static RxDropGestureRecognizerEvents Events(this DropGestureRecognizer item) => new RxDropGestureRecognizerEvents(item);

        public static RxEditorEvents Events(this Editor item) => new RxEditorEvents(item);

        /// <summary>
        /// A receiver typed as Element picks this overload over BindableObject because Element
        /// converts to BindableObject but not the reverse, which makes Element the better
        /// conversion.
        /// </summary>
        public static RxElementEvents Events(this Element item) => new RxElementEvents(item);

        public static RxEntryEvents Events(this Entry item) => new RxEntryEvents(item);

        public static RxEntryCellEvents Events(this EntryCell item) => new RxEntryCellEvents(item);

        public static RxFlyoutPageEvents Events(this FlyoutPage item) => new RxFlyoutPageEvents(item);

        public static RxGradientBrushEvents Events(this GradientBrush item) => new RxGradientBrushEvents(item);

        /// <summary>
        /// Interface overloads like this one apply when the receiver's static type is the
        /// interface. A class that implements several of these interfaces and has no nearer class
        /// overload can make the call ambiguous, and C# then reports an error until the receiver is
        /// cast to one type.
        /// </summary>
        public static RxICellControllerEvents Events(this ICellController item) => new RxICellControllerEvents(item);

        public static RxIDefinitionEvents Events(this IDefinition item) => new RxIDefinitionEvents(item);

        public static RxIElementControllerEvents Events(this IElementController item) => new RxIElementControllerEvents(item);

        public static RxIFlyoutPageControllerEvents Events(this IFlyoutPageController item) => new RxIFlyoutPageControllerEvents(item);

        public static RxILayoutEvents Events(this ILayout item) => new RxILayoutEvents(item);

        public static RxIListProxyEvents Events(this IListProxy item) => new RxIListProxyEvents(item);

        public static RxIListViewControllerEvents Events(this IListViewController item) => new RxIListViewControllerEvents(item);

        public static RxImageButtonEvents Events(this ImageButton item) => new RxImageButtonEvents(item);

        /// <summary>
        /// The obsolete flag is false, so calls still compile and only produce a warning;
        /// IFlyoutPageController has its own overload above.
        /// </summary>
        [Obsolete("IMasterDetailPageController is obsolete as of version 5.0.0. Please use IFlyoutPageController instead.", false)]
        public static RxIMasterDetailPageControllerEvents Events(this IMasterDetailPageController item) => new RxIMasterDetailPageControllerEvents(item);

        public static RxINavigationPageControllerEvents Events(this INavigationPageController item) => new RxINavigationPageControllerEvents(item);

        public static RxInputViewEvents Events(this InputView item) => new RxInputViewEvents(item);

        public static RxIOpenGlViewControllerEvents Events(this IOpenGlViewController item) => new RxIOpenGlViewControllerEvents(item);

        public static RxIScrollViewControllerEvents Events(this IScrollViewController item) => new RxIScrollViewControllerEvents(item);

        public static RxISearchHandlerControllerEvents Events(this ISearchHandlerController item) => new RxISearchHandlerControllerEvents(item);

        public static RxIShellContentControllerEvents Events(this IShellContentController item) => new RxIShellContentControllerEvents(item);

        public static RxIShellControllerEvents Events(this IShellController item) => new RxIShellControllerEvents(item);

        public static RxIShellItemControllerEvents Events(this IShellItemController item) => new RxIShellItemControllerEvents(item);

        public static RxIShellSectionControllerEvents Events(this IShellSectionController item) => new RxIShellSectionControllerEvents(item);

        public static RxISwipeItemEvents Events(this ISwipeItem item) => new RxISwipeItemEvents(item);

        public static RxITableViewControllerEvents Events(this ITableViewController item) => new RxITableViewControllerEvents(item);

        /// <summary>
        /// CarouselView and SelectableItemsView both derive from ItemsView. A CollectionView typed
        /// as CollectionView reaches RxSelectableItemsViewEvents as its nearest listed base, while
        /// one typed as ItemsView gets this overload.
        /// </summary>
        public static RxItemsViewEvents Events(this ItemsView item) => new RxItemsViewEvents(item);

        public static RxIVisualElementControllerEvents Events(this IVisualElementController item) => new RxIVisualElementControllerEvents(item);

        public static RxIWebViewControllerEvents Events(this IWebViewController item) => new RxIWebViewControllerEvents(item);

        /// <summary>
        /// Layout-derived containers such as StackLayout or Grid resolve here rather than to
        /// VisualElement. The ILayout overload is chosen only when the receiver's static type is
        /// the interface, since a Layout converts to ILayout but not the reverse.
        /// </summary>
        public static RxLayoutEvents Events(this Layout item) => new RxLayoutEvents(item);

        public static RxListViewEvents Events(this ListView item) => new RxListViewEvents(item);

        public static RxMarshalingObservableCollectionEvents Events(this MarshalingObservableCollection item) => new RxMarshalingObservableCollectionEvents(item);

        public static RxMenuItemEvents Events(this MenuItem item) => new RxMenuItemEvents(item);

        public static RxNavigationPageEvents Events(this NavigationPage item) => new RxNavigationPageEvents(item);

        public static RxOpenGLViewEvents Events(this OpenGLView item) => new RxOpenGLViewEvents(item);

        /// <summary>
        /// ContentPage and other Page subclasses without their own overload resolve here.
        /// NavigationPage, FlyoutPage and Shell have nearer overloads and bypass this one.
        /// </summary>
        public static RxPageEvents Events(this Page item) => new RxPageEvents(item);

        public static RxPanGestureRecognizerEvents Events(this PanGestureRecognizer item) => new RxPanGestureRecognizerEvents(item);

        public static RxPickerEvents Events(this Picker item) => new RxPickerEvents(item);

        public static RxPinchGestureRecognizerEvents Events(this PinchGestureRecognizer item) => new RxPinchGestureRecognizerEvents(item);

        public static RxRadioButtonEvents Events(this RadioButton item) => new RxRadioButtonEvents(item);

        public static RxRefreshViewEvents Events(this RefreshView item) => new RxRefreshViewEvents(item);

        public static RxRowDefinitionEvents Events(this RowDefinition item) => new RxRowDefinitionEvents(item);

        public static RxScrollViewEvents Events(this ScrollView item) => new RxScrollViewEvents(item);

        public static RxSearchBarEvents Events(this SearchBar item) => new RxSearchBarEvents(item);

        public static RxSearchHandlerEvents Events(this SearchHandler item) => new RxSearchHandlerEvents(item);

        public static RxSelectableItemsViewEvents Events(this SelectableItemsView item) => new RxSelectableItemsViewEvents(item);

        public static RxShellEvents Events(this Shell item) => new RxShellEvents(item);

        public static RxSliderEvents Events(this Slider item) => new RxSliderEvents(item);

        public static RxStateTriggerBaseEvents Events(this StateTriggerBase item) => new RxStateTriggerBaseEvents(item);

        public static RxStepperEvents Events(this Stepper item) => new RxStepperEvents(item);

        public static RxSwipeGestureRecognizerEvents Events(this SwipeGestureRecognizer item) => new RxSwipeGestureRecognizerEvents(item);

        public static RxSwipeItemEvents Events(this SwipeItem item) => new RxSwipeItemEvents(item);

        public static RxSwipeItemsEvents Events(this SwipeItems item) => new RxSwipeItemsEvents(item);

        public static RxSwipeItemViewEvents Events(this SwipeItemView item) => new RxSwipeItemViewEvents(item);

        public static RxSwipeViewEvents Events(this SwipeView item) => new RxSwipeViewEvents(item);

        public static RxSwitchEvents Events(this Switch item) => new RxSwitchEvents(item);

        public static RxSwitchCellEvents Events(this SwitchCell item) => new RxSwitchCellEvents(item);

        public static RxTableViewEvents Events(this TableView item) => new RxTableViewEvents(item);

        public static RxTapGestureRecognizerEvents Events(this TapGestureRecognizer item) => new RxTapGestureRecognizerEvents(item);

        public static RxToolbarItemEvents Events(this ToolbarItem item) => new RxToolbarItemEvents(item);

        /// <summary>
        /// Controls without their own overload, for example Label or Image, resolve here because
        /// VisualElement is their nearest listed base.
        /// </summary>
        public static RxVisualElementEvents Events(this VisualElement item) => new RxVisualElementEvents(item);

        /// <summary>
        /// WebView also implements IWebViewController. A receiver typed as WebView takes this
        /// overload, and only a receiver typed as the interface gets RxIWebViewControllerEvents.
        /// </summary>
        public static RxWebViewEvents Events(this WebView item) => new RxWebViewEvents(item);
    }
}
