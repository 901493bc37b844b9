// Stand-in for Xamarin.Forms' items views (CollectionView, CarouselView, ListView) and cells: items are realized from their templates into child views that a test can read.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;

namespace Xamarin.Forms
{
    /// <summary>
    /// Not a Xamarin.Forms type. It creates a child view for every item as soon as the source is
    /// set. In Xamarin.Forms, the platform renderer realizes items and virtualizes them.
    /// </summary>
    internal sealed class ItemsRealizer<TItemView>
        where TItemView : Element
    {
        private readonly Element _owner;
        private readonly Func<object, TItemView> _create;
        private readonly Action _changed;
        private readonly List<TItemView> _views = new List<TItemView>();
        private INotifyCollectionChanged _observed;
        private IEnumerable _source;

        public ItemsRealizer(Element owner, Func<object, TItemView> create, Action changed)
        {
            _owner = owner;
            _create = create;
            _changed = changed;
        }

        public IReadOnlyList<TItemView> Views => _views.AsReadOnly();

        public IEnumerable Source => _source;

        public void SetSource(IEnumerable source)
        {
            if (_observed != null)
            {
                _observed.CollectionChanged -= OnCollectionChanged;
            }

            _source = source;
            _observed = source as INotifyCollectionChanged;
            if (_observed != null)
            {
                _observed.CollectionChanged += OnCollectionChanged;
            }

            Rebuild();
        }

        public void Rebuild()
        {
            foreach (var view in _views)
            {
                _owner.RemoveChildInternal(view);
            }

            _views.Clear();
            if (_source != null)
            {
                foreach (var item in _source.Cast<object>().ToList())
                {
                    Insert(_views.Count, item);
                }
            }

            _changed();
        }

        private void Insert(int index, object item)
        {
            var view = _create(item);
            if (view == null)
            {
                return;
            }

            _views.Insert(index, view);
            _owner.InsertChildInternal(index, view);
            view.BindingContext = item;
        }

        private void RemoveAt(int index)
        {
            var view = _views[index];
            _views.RemoveAt(index);
            _owner.RemoveChildInternal(view);
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add when e.NewStartingIndex >= 0 && e.NewStartingIndex <= _views.Count:
                    for (var i = 0; i < e.NewItems.Count; i++)
                    {
                        Insert(e.NewStartingIndex + i, e.NewItems[i]);
                    }

                    _changed();
                    break;
                case NotifyCollectionChangedAction.Remove when e.OldStartingIndex >= 0 && e.OldStartingIndex + e.OldItems.Count <= _views.Count:
                    for (var i = 0; i < e.OldItems.Count; i++)
                    {
                        RemoveAt(e.OldStartingIndex);
                    }

                    _changed();
                    break;
                case NotifyCollectionChangedAction.Replace when e.NewStartingIndex >= 0 && e.NewStartingIndex + e.NewItems.Count <= _views.Count:
                    for (var i = 0; i < e.NewItems.Count; i++)
                    {
                        RemoveAt(e.NewStartingIndex + i);
                        Insert(e.NewStartingIndex + i, e.NewItems[i]);
                    }

                    _changed();
                    break;
                default:
                    Rebuild();
                    break;
            }
        }
    }

    public enum ItemsLayoutOrientation
    {
        Vertical,
        Horizontal
    }

    public interface IItemsLayout
    {
    }

    public abstract class ItemsLayout : BindableObject, IItemsLayout
    {
        protected ItemsLayout(ItemsLayoutOrientation orientation)
        {
            Orientation = orientation;
        }

        public ItemsLayoutOrientation Orientation { get; set; }
    }

    public class LinearItemsLayout : ItemsLayout
    {
        public static readonly IItemsLayout Vertical = new LinearItemsLayout(ItemsLayoutOrientation.Vertical);

        public static readonly IItemsLayout Horizontal = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal);

        public static readonly BindableProperty ItemSpacingProperty = BindableProperty.Create(nameof(ItemSpacing), typeof(double), typeof(LinearItemsLayout), 0d);

        public LinearItemsLayout()
            : base(ItemsLayoutOrientation.Vertical)
        {
        }

        public LinearItemsLayout(ItemsLayoutOrientation orientation)
            : base(orientation)
        {
        }

        public double ItemSpacing
        {
            get => (double)GetValue(ItemSpacingProperty);
            set => SetValue(ItemSpacingProperty, value);
        }
    }

    public class ItemsViewScrolledEventArgs : EventArgs
    {
        public double HorizontalDelta { get; set; }

        public double VerticalDelta { get; set; }

        public double HorizontalOffset { get; set; }

        public double VerticalOffset { get; set; }

        public int FirstVisibleItemIndex { get; set; }

        public int CenterItemIndex { get; set; }

        public int LastVisibleItemIndex { get; set; }
    }

    public class ScrollToRequestEventArgs : EventArgs
    {
        public ScrollToRequestEventArgs(int index, int groupIndex, ScrollToPosition scrollToPosition, bool isAnimated)
        {
            Index = index;
            GroupIndex = groupIndex;
            ScrollToPosition = scrollToPosition;
            IsAnimated = isAnimated;
        }

        public ScrollToRequestEventArgs(object item, object group, ScrollToPosition scrollToPosition, bool isAnimated)
        {
            Item = item;
            Group = group;
            ScrollToPosition = scrollToPosition;
            IsAnimated = isAnimated;
        }

        public int Index { get; }

        public int GroupIndex { get; }

        public object Item { get; }

        public object Group { get; }

        public ScrollToPosition ScrollToPosition { get; }

        public bool IsAnimated { get; }
    }

    public abstract class ItemsView : View
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ItemsView), null,
            propertyChanged: (b, o, n) => ((ItemsView)b).Realizer.SetSource((IEnumerable)n));

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(ItemsView), null,
            propertyChanged: (b, o, n) => ((ItemsView)b).Realizer.Rebuild());

        public static readonly BindableProperty EmptyViewProperty = BindableProperty.Create(nameof(EmptyView), typeof(object), typeof(ItemsView), null,
            propertyChanged: (b, o, n) => ((ItemsView)b).UpdateEmptyView());
        private ItemsRealizer<View> _realizer;
        private View _realizedEmptyView;

        /// <summary>
        /// No code in this stub raises Scrolled or RemainingItemsThresholdReached. In Xamarin.Forms
        /// the platform renderer raises them as the view scrolls.
        /// </summary>
        public event EventHandler<ItemsViewScrolledEventArgs> Scrolled;

        public event EventHandler<ScrollToRequestEventArgs> ScrollToRequested;

        public event EventHandler RemainingItemsThresholdReached;

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public object EmptyView
        {
            get => GetValue(EmptyViewProperty);
            set => SetValue(EmptyViewProperty, value);
        }

        /// <summary>
        /// RealizedItems and RealizedEmptyView exist only in this stub. Xamarin.Forms' ItemsView
        /// has no such public members.
        /// </summary>
        public IReadOnlyList<View> RealizedItems => Realizer.Views;

        public View RealizedEmptyView => _realizedEmptyView;

        private ItemsRealizer<View> Realizer => _realizer ?? (_realizer = new ItemsRealizer<View>(this, CreateItemView, UpdateEmptyView));

        public void ScrollTo(int index, int groupIndex = -1, ScrollToPosition position = ScrollToPosition.MakeVisible, bool animate = true)
        {
            ScrollToRequested?.Invoke(this, new ScrollToRequestEventArgs(index, groupIndex, position, animate));
        }

        public void ScrollTo(object item, object group = null, ScrollToPosition position = ScrollToPosition.MakeVisible, bool animate = true)
        {
            ScrollToRequested?.Invoke(this, new ScrollToRequestEventArgs(item, group, position, animate));
        }

        internal View CreateItemView(object item)
        {
            var template = ItemTemplate;
            if (template is DataTemplateSelector selector)
            {
                template = selector.SelectTemplate(item, this);
            }

            if (template == null)
            {
                return new Label { Text = item?.ToString() };
            }

            var content = template.CreateContent();
            return content as View ?? (content as ViewCell)?.View ?? throw new InvalidOperationException("ItemTemplate must contain a View");
        }

        private void UpdateEmptyView()
        {
            var isEmpty = Realizer.Views.Count == 0;
            if (_realizedEmptyView != null)
            {
                RemoveLogicalChild(_realizedEmptyView);
                _realizedEmptyView = null;
            }

            if (!isEmpty || EmptyView == null)
            {
                return;
            }

            _realizedEmptyView = EmptyView as View ?? new Label { Text = EmptyView.ToString() };
            if (_realizedEmptyView != null)
            {
                AddLogicalChild(_realizedEmptyView);
            }
        }
    }

    public class StructuredItemsView : ItemsView
    {
        public static readonly BindableProperty HeaderProperty = BindableProperty.Create(nameof(Header), typeof(object), typeof(StructuredItemsView), null,
            propertyChanged: (b, o, n) => ((StructuredItemsView)b).OnDecorationChanged(o, n));

        public static readonly BindableProperty HeaderTemplateProperty = BindableProperty.Create(nameof(HeaderTemplate), typeof(DataTemplate), typeof(StructuredItemsView), null);

        public static readonly BindableProperty ItemsLayoutProperty = BindableProperty.Create(nameof(ItemsLayout), typeof(IItemsLayout), typeof(StructuredItemsView), null,
            defaultValueCreator: b => new LinearItemsLayout(ItemsLayoutOrientation.Vertical));

        public object Header
        {
            get => GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        public DataTemplate HeaderTemplate
        {
            get => (DataTemplate)GetValue(HeaderTemplateProperty);
            set => SetValue(HeaderTemplateProperty, value);
        }

        public IItemsLayout ItemsLayout
        {
            get => (IItemsLayout)GetValue(ItemsLayoutProperty);
            set => SetValue(ItemsLayoutProperty, value);
        }

        private void OnDecorationChanged(object oldValue, object newValue)
        {
            if (oldValue is View oldView)
            {
                RemoveLogicalChild(oldView);
            }

            if (newValue is View newView)
            {
                AddLogicalChild(newView);
            }
        }
    }

    public enum SelectionMode
    {
        None,
        Single,
        Multiple
    }

    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(object previousSelection, object currentSelection)
        {
            PreviousSelection = previousSelection == null ? new List<object>() : new List<object> { previousSelection };
            CurrentSelection = currentSelection == null ? new List<object>() : new List<object> { currentSelection };
        }

        public SelectionChangedEventArgs(IList<object> previousSelection, IList<object> currentSelection)
        {
            PreviousSelection = previousSelection.ToList();
            CurrentSelection = currentSelection.ToList();
        }

        public IReadOnlyList<object> PreviousSelection { get; }

        public IReadOnlyList<object> CurrentSelection { get; }
    }

    public class SelectableItemsView : StructuredItemsView
    {
        public static readonly BindableProperty SelectionModeProperty = BindableProperty.Create(nameof(SelectionMode), typeof(SelectionMode), typeof(SelectableItemsView), SelectionMode.None);

        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SelectableItemsView), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((SelectableItemsView)b).OnSelectedItemChanged(o, n));

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        public SelectionMode SelectionMode
        {
            get => (SelectionMode)GetValue(SelectionModeProperty);
            set => SetValue(SelectionModeProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        protected virtual void OnSelectionChanged(SelectionChangedEventArgs args)
        {
        }

        private void OnSelectedItemChanged(object oldValue, object newValue)
        {
            var args = new SelectionChangedEventArgs(oldValue, newValue);
            SelectionChanged?.Invoke(this, args);
            OnSelectionChanged(args);
        }
    }

    public class GroupableItemsView : SelectableItemsView
    {
    }

    public class CollectionView : GroupableItemsView
    {
    }

    public class CurrentItemChangedEventArgs : EventArgs
    {
        internal CurrentItemChangedEventArgs(object previousItem, object currentItem)
        {
            PreviousItem = previousItem;
            CurrentItem = currentItem;
        }

        public object PreviousItem { get; }

        public object CurrentItem { get; }
    }

    public class PositionChangedEventArgs : EventArgs
    {
        internal PositionChangedEventArgs(int previousPosition, int currentPosition)
        {
            PreviousPosition = previousPosition;
            CurrentPosition = currentPosition;
        }

        public int PreviousPosition { get; }

        public int CurrentPosition { get; }
    }

    public class CarouselView : ItemsView
    {
        public static readonly BindableProperty PositionProperty = BindableProperty.Create(nameof(Position), typeof(int), typeof(CarouselView), 0, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((CarouselView)b).PositionChanged?.Invoke(b, new PositionChangedEventArgs((int)o, (int)n)));

        /// <summary>
        /// This stub never raises CurrentItemChanged and has no CurrentItem property. Unlike
        /// Xamarin.Forms, a Position change here neither updates nor reports the current item.
        /// </summary>
        public event EventHandler<CurrentItemChangedEventArgs> CurrentItemChanged;

        public event EventHandler<PositionChangedEventArgs> PositionChanged;

        public int Position
        {
            get => (int)GetValue(PositionProperty);
            set => SetValue(PositionProperty, value);
        }
    }

    public enum ListViewSelectionMode
    {
        None,
        Single
    }

    public enum ListViewCachingStrategy
    {
        RetainElement = 0,
        RecycleElement = 1 << 0,
        RecycleElementAndDataTemplate = RecycleElement | 1 << 1
    }

    public class SelectedItemChangedEventArgs : EventArgs
    {
        public SelectedItemChangedEventArgs(object selectedItem, int selectedItemIndex)
        {
            SelectedItem = selectedItem;
            SelectedItemIndex = selectedItemIndex;
        }

        public object SelectedItem { get; }

        public int SelectedItemIndex { get; }
    }

    public class ItemTappedEventArgs : EventArgs
    {
        public ItemTappedEventArgs(object group, object item, int itemIndex)
        {
            Group = group;
            Item = item;
            ItemIndex = itemIndex;
        }

        public object Group { get; }

        public object Item { get; }

        public int ItemIndex { get; }
    }

    public class ItemVisibilityEventArgs : EventArgs
    {
        public ItemVisibilityEventArgs(object item, int itemIndex)
        {
            Item = item;
            ItemIndex = itemIndex;
        }

        public object Item { get; }

        public int ItemIndex { get; }
    }

    public interface IListViewController : IViewController
    {
        event EventHandler<ScrollToRequestedEventArgs> ScrollToRequested;
    }

    public class ListView : View, IListViewController
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ListView), null,
            propertyChanged: (b, o, n) => ((ListView)b).Realizer.SetSource((IEnumerable)n));

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(ListView), null,
            propertyChanged: (b, o, n) => ((ListView)b).Realizer.Rebuild());

        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(ListView), null, BindingMode.OneWayToSource,
            propertyChanged: (b, o, n) => ((ListView)b).OnSelectedItemChanged(n));

        public static readonly BindableProperty SelectionModeProperty = BindableProperty.Create(nameof(SelectionMode), typeof(ListViewSelectionMode), typeof(ListView), ListViewSelectionMode.Single);

        public static readonly BindableProperty HasUnevenRowsProperty = BindableProperty.Create(nameof(HasUnevenRows), typeof(bool), typeof(ListView), false);

        public static readonly BindableProperty HeaderProperty = BindableProperty.Create(nameof(Header), typeof(object), typeof(ListView), null);

        public static readonly BindableProperty IsRefreshingProperty = BindableProperty.Create(nameof(IsRefreshing), typeof(bool), typeof(ListView), false, BindingMode.TwoWay);

        private ItemsRealizer<Cell> _realizer;

        public ListView()
        {
        }

        public ListView(ListViewCachingStrategy cachingStrategy)
        {
            CachingStrategy = cachingStrategy;
        }

        public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;

        public event EventHandler<ItemTappedEventArgs> ItemTapped;

        /// <summary>
        /// Nothing in this stub raises ItemAppearing or ItemDisappearing. In Xamarin.Forms the
        /// platform raises them as rows come into and leave view.
        /// </summary>
        public event EventHandler<ItemVisibilityEventArgs> ItemAppearing;

        public event EventHandler<ItemVisibilityEventArgs> ItemDisappearing;

        public event EventHandler Refreshing;

        public event EventHandler<ScrolledEventArgs> Scrolled;

        public event EventHandler<ScrollToRequestedEventArgs> ScrollToRequested;

        public ListViewCachingStrategy CachingStrategy { get; }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public ListViewSelectionMode SelectionMode
        {
            get => (ListViewSelectionMode)GetValue(SelectionModeProperty);
            set => SetValue(SelectionModeProperty, value);
        }

        public bool HasUnevenRows
        {
            get => (bool)GetValue(HasUnevenRowsProperty);
            set => SetValue(HasUnevenRowsProperty, value);
        }

        public object Header
        {
            get => GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        public bool IsRefreshing
        {
            get => (bool)GetValue(IsRefreshingProperty);
            set => SetValue(IsRefreshingProperty, value);
        }

        public IReadOnlyList<Cell> RealizedCells => Realizer.Views;

        public IReadOnlyList<View> RealizedItems => Realizer.Views.OfType<ViewCell>().Select(c => c.View).Where(v => v != null).ToList();

        private ItemsRealizer<Cell> Realizer => _realizer ?? (_realizer = new ItemsRealizer<Cell>(this, CreateCell, () => { }));

        /// <summary>
        /// Exists only in this stub and has no public Xamarin.Forms counterpart. It stands in for a
        /// user tap on a row.
        /// </summary>
        public void SendItemTapped(object item)
        {
            if (!IsEnabled)
            {
                return;
            }

            var index = ItemsSource?.Cast<object>().ToList().IndexOf(item) ?? -1;
            if (SelectionMode != ListViewSelectionMode.None)
            {
                SelectedItem = item;
            }

            ItemTapped?.Invoke(this, new ItemTappedEventArgs(null, item, index));
            RealizedCells.ElementAtOrDefault(index)?.SendTapped();
        }

        /// <summary>
        /// The item argument is ignored, and the request carries null where Xamarin.Forms passes
        /// the item. Scrolled is also raised at once with zero offsets, which Xamarin.Forms does
        /// only when the platform view actually scrolls.
        /// </summary>
        public void ScrollTo(object item, ScrollToPosition position, bool animated)
        {
            ScrollToRequested?.Invoke(this, new ScrollToRequestedEventArgs(null, position, animated));
            Scrolled?.Invoke(this, new ScrolledEventArgs(0, 0));
        }

        private Cell CreateCell(object item)
        {
            var template = ItemTemplate;
            if (template is DataTemplateSelector selector)
            {
                template = selector.SelectTemplate(item, this);
            }

            if (template == null)
            {
                return new TextCell { Text = item?.ToString() };
            }

            var content = template.CreateContent();
            return content as Cell ?? throw new InvalidOperationException("ListView ItemTemplate must contain a Cell");
        }

        private void OnSelectedItemChanged(object item)
        {
            var index = item == null ? -1 : ItemsSource?.Cast<object>().ToList().IndexOf(item) ?? -1;
            ItemSelected?.Invoke(this, new SelectedItemChangedEventArgs(item, index));
        }
    }

    public interface ICellController
    {
        event EventHandler ForceUpdateSizeRequested;

        void SendAppearing();

        void SendDisappearing();
    }

    public abstract class Cell : Element, ICellController
    {
        public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(Cell), true);

        private readonly ObservableCollection<MenuItem> _contextActions = new ObservableCollection<MenuItem>();

        protected Cell()
        {
            _contextActions.CollectionChanged += (s, e) =>
            {
                if (e.NewItems != null)
                {
                    foreach (MenuItem item in e.NewItems)
                    {
                        item.Parent = this;
                    }
                }
            };
        }

        public event EventHandler Appearing;

        public event EventHandler Disappearing;

        public event EventHandler Tapped;

        public event EventHandler ForceUpdateSizeRequested;

        public IList<MenuItem> ContextActions => _contextActions;

        public bool HasContextActions => _contextActions.Count > 0;

        public double Height { get; set; } = -1;

        public bool IsEnabled
        {
            get => (bool)GetValue(IsEnabledProperty);
            set => SetValue(IsEnabledProperty, value);
        }

        /// <summary>
        /// In this stub the event always fires. Xamarin.Forms raises it only when the cell's parent
        /// ListView has HasUnevenRows set, and it skips calls while a previous request is still
        /// queued.
        /// </summary>
        public void ForceUpdateSize()
        {
            ForceUpdateSizeRequested?.Invoke(this, EventArgs.Empty);
        }

        public void SendAppearing()
        {
            OnAppearing();
            Appearing?.Invoke(this, EventArgs.Empty);
        }

        public void SendDisappearing()
        {
            OnDisappearing();
            Disappearing?.Invoke(this, EventArgs.Empty);
        }

        internal void SendTapped()
        {
            if (IsEnabled)
            {
                OnTapped();
                Tapped?.Invoke(this, EventArgs.Empty);
            }
        }

        protected virtual void OnAppearing()
        {
        }

        protected virtual void OnDisappearing()
        {
        }

        protected virtual void OnTapped()
        {
        }
    }

    [ContentProperty(nameof(View))]
    public class ViewCell : Cell
    {
        private View _view;

        public View View
        {
            get => _view;
            set
            {
                if (_view == value)
                {
                    return;
                }

                OnPropertyChanging();
                if (_view != null)
                {
                    RemoveLogicalChild(_view);
                }

                _view = value;
                if (_view != null)
                {
                    AddLogicalChild(_view);
                }

                OnPropertyChanged();
            }
        }
    }

    public class TextCell : Cell
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(TextCell), null);

        public static readonly BindableProperty DetailProperty = BindableProperty.Create(nameof(Detail), typeof(string), typeof(TextCell), null);

        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(TextCell), Color.Default);

        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(TextCell), null);

        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(TextCell), null);

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public string Detail
        {
            get => (string)GetValue(DetailProperty);
            set => SetValue(DetailProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        protected override void OnTapped()
        {
            base.OnTapped();
            if (Command != null && Command.CanExecute(CommandParameter))
            {
                Command.Execute(CommandParameter);
            }
        }
    }

    public class ImageCell : TextCell
    {
        public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create(nameof(ImageSource), typeof(ImageSource), typeof(ImageCell), null);

        public ImageSource ImageSource
        {
            get => (ImageSource)GetValue(ImageSourceProperty);
            set => SetValue(ImageSourceProperty, value);
        }
    }

    public class SwitchCell : Cell
    {
        public static readonly BindableProperty OnProperty = BindableProperty.Create(nameof(On), typeof(bool), typeof(SwitchCell), false, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((SwitchCell)b).OnChanged?.Invoke(b, new ToggledEventArgs((bool)n)));

        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(SwitchCell), null);

        public event EventHandler<ToggledEventArgs> OnChanged;

        public bool On
        {
            get => (bool)GetValue(OnProperty);
            set => SetValue(OnProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }
    }

    public class EntryCell : Cell
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(EntryCell), null, BindingMode.TwoWay);

        public static readonly BindableProperty LabelProperty = BindableProperty.Create(nameof(Label), typeof(string), typeof(EntryCell), null);

        public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(EntryCell), null);

        public static readonly BindableProperty KeyboardProperty = BindableProperty.Create(nameof(Keyboard), typeof(Keyboard), typeof(EntryCell), Keyboard.Default);

        public event EventHandler Completed;

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public string Label
        {
            get => (string)GetValue(LabelProperty);
            set => SetValue(LabelProperty, value);
        }

        public string Placeholder
        {
            get => (string)GetValue(PlaceholderProperty);
            set => SetValue(PlaceholderProperty, value);
        }

        public Keyboard Keyboard
        {
            get => (Keyboard)GetValue(KeyboardProperty);
            set => SetValue(KeyboardProperty, value);
        }

        public void SendCompleted()
        {
            Completed?.Invoke(this, EventArgs.Empty);
        }
    }
}
