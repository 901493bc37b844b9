// Stand-in for Xamarin.Forms' layouts and content hosts: Layout<T>, StackLayout, Grid, AbsoluteLayout, FlexLayout, ContentView, TemplatedView, ContentPresenter, Frame, ScrollView, RefreshView, BindableLayout.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Xamarin.Forms
{
    public interface ILayout
    {
        event EventHandler LayoutChanged;
    }

    public interface ILayoutController
    {
        IReadOnlyList<Element> Children { get; }
    }

    public abstract class Layout : View, ILayout, ILayoutController
    {
        /// <summary>
        /// No change callback is attached here, so setting Padding starts no relayout. In
        /// Xamarin.Forms a padding change invalidates the layout.
        /// </summary>
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(Layout), default(Thickness));

        public event EventHandler LayoutChanged;

        public Thickness Padding
        {
            get => (Thickness)GetValue(PaddingProperty);
            set => SetValue(PaddingProperty, value);
        }

        IReadOnlyList<Element> ILayoutController.Children => LogicalChildren;

        public void ForceLayout()
        {
            // ForceLayout only raises LayoutChanged in this stub. In Xamarin.Forms it re-runs size
            // allocation with the current Width and Height, which lays the children out again.
            LayoutChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The view argument is ignored and no child moves. Xamarin.Forms moves the child to the
        /// end of the children, so it draws above its siblings, and then calls OnChildrenReordered.
        /// </summary>
        public void RaiseChild(View view)
        {
            OnChildrenReordered();
        }

        /// <summary>
        /// The view argument is ignored here too. Xamarin.Forms moves the child to the start of the
        /// children, so it draws beneath its siblings, before calling OnChildrenReordered.
        /// </summary>
        public void LowerChild(View view)
        {
            OnChildrenReordered();
        }

        protected void UpdateChildrenLayout()
        {
            LayoutChanged?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void InvalidateLayout()
        {
            LayoutChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The body is empty, and no layout in this file overrides it, so no child is ever measured
        /// or positioned. In Xamarin.Forms this method is abstract, and each layout arranges its
        /// children in its own override.
        /// </summary>
        protected virtual void LayoutChildren(double x, double y, double width, double height)
        {
        }
    }

    [ContentProperty(nameof(Children))]
    public abstract class Layout<T> : Layout, IViewContainer<T>
        where T : View
    {
        private readonly ElementCollection<T> _children;

        protected Layout()
        {
            _children = new ElementCollection<T>(this);
        }

        public IList<T> Children => _children;

        internal ElementCollection<T> ChildrenCollection => _children;

        protected virtual void OnAdded(T view)
        {
        }

        protected virtual void OnRemoved(T view)
        {
        }

        internal void RaiseAdded(T view)
        {
            OnAdded(view);
            InvalidateLayout();
        }

        internal void RaiseRemoved(T view)
        {
            OnRemoved(view);
            InvalidateLayout();
        }
    }

    public interface IViewContainer<T>
        where T : VisualElement
    {
        IList<T> Children { get; }
    }

    internal class ElementCollection<T> : ObservableCollection<T>
        where T : View
    {
        private readonly Layout<T> _owner;

        public ElementCollection(Layout<T> owner)
        {
            _owner = owner;
        }

        protected override void InsertItem(int index, T item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            base.InsertItem(index, item);
            _owner.InsertChildInternal(index, item);
            _owner.RaiseAdded(item);
        }

        protected override void RemoveItem(int index)
        {
            var item = this[index];
            base.RemoveItem(index);
            _owner.RemoveChildInternal(item);
            _owner.RaiseRemoved(item);
        }

        protected override void SetItem(int index, T item)
        {
            var old = this[index];
            base.SetItem(index, item);
            _owner.RemoveChildInternal(old);
            _owner.RaiseRemoved(old);
            _owner.InsertChildInternal(index, item);
            _owner.RaiseAdded(item);
        }

        protected override void ClearItems()
        {
            var items = this.ToList();
            base.ClearItems();
            foreach (var item in items)
            {
                _owner.RemoveChildInternal(item);
                _owner.RaiseRemoved(item);
            }
        }
    }

    public enum StackOrientation
    {
        Vertical,
        Horizontal
    }

    public class StackLayout : Layout<View>
    {
        public static readonly BindableProperty OrientationProperty = BindableProperty.Create(nameof(Orientation), typeof(StackOrientation), typeof(StackLayout), StackOrientation.Vertical);

        public static readonly BindableProperty SpacingProperty = BindableProperty.Create(nameof(Spacing), typeof(double), typeof(StackLayout), 6d);

        public StackOrientation Orientation
        {
            get => (StackOrientation)GetValue(OrientationProperty);
            set => SetValue(OrientationProperty, value);
        }

        public double Spacing
        {
            get => (double)GetValue(SpacingProperty);
            set => SetValue(SpacingProperty, value);
        }
    }

    public interface IDefinition
    {
        event EventHandler SizeChanged;
    }

    public sealed class RowDefinition : BindableObject, IDefinition
    {
        public static readonly BindableProperty HeightProperty = BindableProperty.Create(nameof(Height), typeof(GridLength), typeof(RowDefinition), GridLength.Star,
            propertyChanged: (b, o, n) => ((RowDefinition)b).SizeChanged?.Invoke(b, EventArgs.Empty));

        public RowDefinition()
        {
        }

        public RowDefinition(GridLength height)
        {
            Height = height;
        }

        public event EventHandler SizeChanged;

        public GridLength Height
        {
            get => (GridLength)GetValue(HeightProperty);
            set => SetValue(HeightProperty, value);
        }
    }

    public sealed class ColumnDefinition : BindableObject, IDefinition
    {
        public static readonly BindableProperty WidthProperty = BindableProperty.Create(nameof(Width), typeof(GridLength), typeof(ColumnDefinition), GridLength.Star,
            propertyChanged: (b, o, n) => ((ColumnDefinition)b).SizeChanged?.Invoke(b, EventArgs.Empty));

        public ColumnDefinition()
        {
        }

        public ColumnDefinition(GridLength width)
        {
            Width = width;
        }

        public event EventHandler SizeChanged;

        public GridLength Width
        {
            get => (GridLength)GetValue(WidthProperty);
            set => SetValue(WidthProperty, value);
        }
    }

    public sealed class RowDefinitionCollection : ObservableCollection<RowDefinition>
    {
        public RowDefinitionCollection()
        {
        }

        public RowDefinitionCollection(params RowDefinition[] definitions)
            : base(definitions)
        {
        }
    }

    public sealed class ColumnDefinitionCollection : ObservableCollection<ColumnDefinition>
    {
        public ColumnDefinitionCollection()
        {
        }

        public ColumnDefinitionCollection(params ColumnDefinition[] definitions)
            : base(definitions)
        {
        }
    }

    public interface IGridList<T> : IList<T>
        where T : View
    {
        void Add(View view, int left, int top);

        void Add(View view, int left, int right, int top, int bottom);

        void AddHorizontal(IEnumerable<View> views);

        void AddHorizontal(View view);

        void AddVertical(IEnumerable<View> views);

        void AddVertical(View view);
    }

    public class Grid : Layout<View>
    {
        public static readonly BindableProperty RowProperty = BindableProperty.CreateAttached("Row", typeof(int), typeof(Grid), 0, validateValue: (b, v) => (int)v >= 0);

        public static readonly BindableProperty RowSpanProperty = BindableProperty.CreateAttached("RowSpan", typeof(int), typeof(Grid), 1, validateValue: (b, v) => (int)v >= 1);

        public static readonly BindableProperty ColumnProperty = BindableProperty.CreateAttached("Column", typeof(int), typeof(Grid), 0, validateValue: (b, v) => (int)v >= 0);

        public static readonly BindableProperty ColumnSpanProperty = BindableProperty.CreateAttached("ColumnSpan", typeof(int), typeof(Grid), 1, validateValue: (b, v) => (int)v >= 1);

        public static readonly BindableProperty RowSpacingProperty = BindableProperty.Create(nameof(RowSpacing), typeof(double), typeof(Grid), 6d);

        public static readonly BindableProperty ColumnSpacingProperty = BindableProperty.Create(nameof(ColumnSpacing), typeof(double), typeof(Grid), 6d);

        public static readonly BindableProperty ColumnDefinitionsProperty = BindableProperty.Create(nameof(ColumnDefinitions), typeof(ColumnDefinitionCollection), typeof(Grid), null,
            defaultValueCreator: b => new ColumnDefinitionCollection());

        public static readonly BindableProperty RowDefinitionsProperty = BindableProperty.Create(nameof(RowDefinitions), typeof(RowDefinitionCollection), typeof(Grid), null,
            defaultValueCreator: b => new RowDefinitionCollection());

        private readonly GridChildren _gridChildren;

        public Grid()
        {
            _gridChildren = new GridChildren(this);
        }

        public new IGridList<View> Children => _gridChildren;

        public ColumnDefinitionCollection ColumnDefinitions
        {
            get => (ColumnDefinitionCollection)GetValue(ColumnDefinitionsProperty);
            set => SetValue(ColumnDefinitionsProperty, value);
        }

        public RowDefinitionCollection RowDefinitions
        {
            get => (RowDefinitionCollection)GetValue(RowDefinitionsProperty);
            set => SetValue(RowDefinitionsProperty, value);
        }

        public double RowSpacing
        {
            get => (double)GetValue(RowSpacingProperty);
            set => SetValue(RowSpacingProperty, value);
        }

        public double ColumnSpacing
        {
            get => (double)GetValue(ColumnSpacingProperty);
            set => SetValue(ColumnSpacingProperty, value);
        }

        public static int GetRow(BindableObject bindable) => (int)bindable.GetValue(RowProperty);

        public static int GetRowSpan(BindableObject bindable) => (int)bindable.GetValue(RowSpanProperty);

        public static int GetColumn(BindableObject bindable) => (int)bindable.GetValue(ColumnProperty);

        public static int GetColumnSpan(BindableObject bindable) => (int)bindable.GetValue(ColumnSpanProperty);

        public static void SetRow(BindableObject bindable, int value) => bindable.SetValue(RowProperty, value);

        public static void SetRowSpan(BindableObject bindable, int value) => bindable.SetValue(RowSpanProperty, value);

        public static void SetColumn(BindableObject bindable, int value) => bindable.SetValue(ColumnProperty, value);

        public static void SetColumnSpan(BindableObject bindable, int value) => bindable.SetValue(ColumnSpanProperty, value);

        private sealed class GridChildren : IGridList<View>
        {
            private readonly Grid _grid;

            public GridChildren(Grid grid)
            {
                _grid = grid;
            }

            private IList<View> Inner => _grid.ChildrenCollection;

            public int Count => Inner.Count;

            public bool IsReadOnly => false;

            public View this[int index]
            {
                get => Inner[index];
                set => Inner[index] = value;
            }

            /// <summary>
            /// Nothing checks the range here. Xamarin.Forms throws ArgumentOutOfRangeException for
            /// a negative left or top before it sets any attached value.
            /// </summary>
            public void Add(View view, int left, int top)
            {
                SetRow(view, top);
                SetColumn(view, left);
                Inner.Add(view);
            }

            /// <summary>
            /// Nothing checks the range here either. Xamarin.Forms throws
            /// ArgumentOutOfRangeException when left or top is negative, when right is not greater
            /// than left, or when bottom is not greater than top. In this stub, left 2 and right 2
            /// reach SetColumnSpan with a span of 0.
            /// </summary>
            public void Add(View view, int left, int right, int top, int bottom)
            {
                SetRow(view, top);
                SetRowSpan(view, bottom - top);
                SetColumn(view, left);
                SetColumnSpan(view, right - left);
                Inner.Add(view);
            }

            public void AddHorizontal(IEnumerable<View> views)
            {
                foreach (var view in views.ToList())
                {
                    AddHorizontal(view);
                }
            }

            public void AddHorizontal(View view)
            {
                var lastColumn = Inner.Count == 0 ? -1 : Inner.Max(v => GetColumn(v) + GetColumnSpan(v) - 1);
                Add(view, lastColumn + 1, 0);
            }

            public void AddVertical(IEnumerable<View> views)
            {
                foreach (var view in views.ToList())
                {
                    AddVertical(view);
                }
            }

            public void AddVertical(View view)
            {
                var lastRow = Inner.Count == 0 ? -1 : Inner.Max(v => GetRow(v) + GetRowSpan(v) - 1);
                Add(view, 0, lastRow + 1);
            }

            public void Add(View item) => Inner.Add(item);

            public void Clear() => Inner.Clear();

            public bool Contains(View item) => Inner.Contains(item);

            public void CopyTo(View[] array, int arrayIndex) => Inner.CopyTo(array, arrayIndex);

            public IEnumerator<View> GetEnumerator() => Inner.GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

            public int IndexOf(View item) => Inner.IndexOf(item);

            public void Insert(int index, View item) => Inner.Insert(index, item);

            public bool Remove(View item) => Inner.Remove(item);

            public void RemoveAt(int index) => Inner.RemoveAt(index);
        }
    }

    [Flags]
    public enum AbsoluteLayoutFlags
    {
        None = 0,
        XProportional = 1 << 0,
        YProportional = 1 << 1,
        WidthProportional = 1 << 2,
        HeightProportional = 1 << 3,
        PositionProportional = 1 | 1 << 1,
        SizeProportional = 1 << 2 | 1 << 3,
        All = ~0
    }

    public class AbsoluteLayout : Layout<View>
    {
        public static readonly BindableProperty LayoutFlagsProperty = BindableProperty.CreateAttached("LayoutFlags", typeof(AbsoluteLayoutFlags), typeof(AbsoluteLayout), AbsoluteLayoutFlags.None);

        public static readonly BindableProperty LayoutBoundsProperty = BindableProperty.CreateAttached("LayoutBounds", typeof(Rectangle), typeof(AbsoluteLayout), new Rectangle(0, 0, AutoSize, AutoSize));

        public static double AutoSize => -1;

        public static AbsoluteLayoutFlags GetLayoutFlags(BindableObject bindable) => (AbsoluteLayoutFlags)bindable.GetValue(LayoutFlagsProperty);

        public static Rectangle GetLayoutBounds(BindableObject bindable) => (Rectangle)bindable.GetValue(LayoutBoundsProperty);

        public static void SetLayoutFlags(BindableObject bindable, AbsoluteLayoutFlags flags) => bindable.SetValue(LayoutFlagsProperty, flags);

        public static void SetLayoutBounds(BindableObject bindable, Rectangle bounds) => bindable.SetValue(LayoutBoundsProperty, bounds);
    }

    public enum FlexDirection
    {
        Column,
        ColumnReverse,
        Row,
        RowReverse
    }

    public enum FlexWrap
    {
        NoWrap,
        Wrap,
        Reverse
    }

    public enum FlexJustify
    {
        Start = 1,
        Center = 2,
        End = 3,
        SpaceBetween = 4,
        SpaceAround = 5,
        SpaceEvenly = 6
    }

    public enum FlexAlignItems
    {
        Stretch = 1,
        Center = 2,
        Start = 3,
        End = 4
    }

    public enum FlexAlignContent
    {
        Stretch = 1,
        Center = 2,
        Start = 3,
        End = 4,
        SpaceBetween = 5,
        SpaceAround = 6,
        SpaceEvenly = 7
    }

    public class FlexLayout : Layout<View>
    {
        public static readonly BindableProperty DirectionProperty = BindableProperty.Create(nameof(Direction), typeof(FlexDirection), typeof(FlexLayout), FlexDirection.Row);

        public static readonly BindableProperty JustifyContentProperty = BindableProperty.Create(nameof(JustifyContent), typeof(FlexJustify), typeof(FlexLayout), FlexJustify.Start);

        public static readonly BindableProperty AlignContentProperty = BindableProperty.Create(nameof(AlignContent), typeof(FlexAlignContent), typeof(FlexLayout), FlexAlignContent.Stretch);

        public static readonly BindableProperty AlignItemsProperty = BindableProperty.Create(nameof(AlignItems), typeof(FlexAlignItems), typeof(FlexLayout), FlexAlignItems.Stretch);

        public static readonly BindableProperty WrapProperty = BindableProperty.Create(nameof(Wrap), typeof(FlexWrap), typeof(FlexLayout), FlexWrap.NoWrap);

        public FlexDirection Direction
        {
            get => (FlexDirection)GetValue(DirectionProperty);
            set => SetValue(DirectionProperty, value);
        }

        public FlexJustify JustifyContent
        {
            get => (FlexJustify)GetValue(JustifyContentProperty);
            set => SetValue(JustifyContentProperty, value);
        }

        public FlexAlignContent AlignContent
        {
            get => (FlexAlignContent)GetValue(AlignContentProperty);
            set => SetValue(AlignContentProperty, value);
        }

        public FlexAlignItems AlignItems
        {
            get => (FlexAlignItems)GetValue(AlignItemsProperty);
            set => SetValue(AlignItemsProperty, value);
        }

        public FlexWrap Wrap
        {
            get => (FlexWrap)GetValue(WrapProperty);
            set => SetValue(WrapProperty, value);
        }
    }

    public interface IControlTemplated
    {
        ControlTemplate ControlTemplate { get; set; }
    }

    public class TemplatedView : Layout, IControlTemplated
    {
        public static readonly BindableProperty ControlTemplateProperty = BindableProperty.Create(nameof(ControlTemplate), typeof(ControlTemplate), typeof(TemplatedView), null,
            propertyChanged: (b, o, n) => ((TemplatedView)b).TemplateHost.OnControlTemplateChanged((ControlTemplate)n));

        public TemplatedView()
        {
            TemplateHost = new ControlTemplateHost(this);
        }

        public ControlTemplate ControlTemplate
        {
            get => (ControlTemplate)GetValue(ControlTemplateProperty);
            set => SetValue(ControlTemplateProperty, value);
        }

        internal ControlTemplateHost TemplateHost { get; }

        protected virtual void OnApplyTemplate()
        {
        }

        protected object GetTemplateChild(string name)
        {
            return TemplateHost.GetTemplateChild(name);
        }

        internal void RaiseApplyTemplate()
        {
            OnApplyTemplate();
        }
    }

    internal sealed class ControlTemplateHost
    {
        private readonly Element _owner;
        private Element _templateRoot;

        public ControlTemplateHost(Element owner)
        {
            _owner = owner;
        }

        public Element TemplateRoot => _templateRoot;

        public bool IsTemplated => _templateRoot != null;

        public void OnControlTemplateChanged(ControlTemplate template)
        {
            var content = (_owner as ContentView)?.Content ?? (_owner as ContentPage)?.Content;
            if (_templateRoot != null)
            {
                _owner.RemoveChildInternal(_templateRoot);
                _templateRoot = null;
            }
            else if (content != null)
            {
                _owner.RemoveChildInternal(content);
            }

            if (template == null)
            {
                if (content != null)
                {
                    if (content.Parent is ContentPresenter presenter)
                    {
                        presenter.Content = null;
                    }

                    _owner.AddChildInternal(content);
                }

                return;
            }

            var root = template.CreateContent() as Element;
            if (root == null)
            {
                return;
            }

            foreach (var element in root.SelfAndDescendants())
            {
                if (element.TemplatedParent == null)
                {
                    element.TemplatedParent = _owner;
                }
            }

            _templateRoot = root;
            _owner.AddChildInternal(root);
            foreach (var element in root.SelfAndDescendants().ToList())
            {
                element.ApplyBindingsCore(true);
            }

            (_owner as TemplatedView)?.RaiseApplyTemplate();
            (_owner as TemplatedPage)?.RaiseApplyTemplate();
        }

        public object GetTemplateChild(string name)
        {
            if (_templateRoot == null)
            {
                return null;
            }

            return Internals.NameScope.GetNameScope(_templateRoot)?.FindByName(name) ?? _templateRoot.SelfAndDescendants().FirstOrDefault(e => e.StyleId == name);
        }
    }

    [ContentProperty(nameof(Content))]
    public class ContentView : TemplatedView
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ContentView), null,
            propertyChanged: (b, o, n) => ((ContentView)b).OnContentChanged((View)o, (View)n));

        public View Content
        {
            get => (View)GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        private void OnContentChanged(View oldContent, View newContent)
        {
            if (TemplateHost.IsTemplated)
            {
                return;
            }

            if (oldContent != null)
            {
                RemoveLogicalChild(oldContent);
            }

            if (newContent != null)
            {
                AddLogicalChild(newContent);
            }
        }
    }

    [ContentProperty(nameof(Content))]
    public class ContentPresenter : Layout
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ContentPresenter), null,
            propertyChanged: (b, o, n) => ((ContentPresenter)b).OnContentChanged((View)o, (View)n));

        public ContentPresenter()
        {
            SetBinding(ContentProperty, new TemplateBinding(nameof(ContentView.Content)));
        }

        public View Content
        {
            get => (View)GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        private void OnContentChanged(View oldContent, View newContent)
        {
            if (oldContent != null && oldContent.Parent == this)
            {
                RemoveLogicalChild(oldContent);
            }

            if (newContent != null)
            {
                if (newContent.Parent is Element previous && previous != this)
                {
                    previous.RemoveChildInternal(newContent);
                }

                AddLogicalChild(newContent);
            }
        }
    }

    public class Frame : ContentView
    {
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(Frame), Color.Default);

        public static readonly BindableProperty HasShadowProperty = BindableProperty.Create(nameof(HasShadow), typeof(bool), typeof(Frame), true);

        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(float), typeof(Frame), -1.0f);

        public static readonly BindableProperty OutlineColorProperty = BorderColorProperty;

        public Frame()
        {
            Padding = new Thickness(20);
        }

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        public Color OutlineColor
        {
            get => BorderColor;
            set => BorderColor = value;
        }

        public bool HasShadow
        {
            get => (bool)GetValue(HasShadowProperty);
            set => SetValue(HasShadowProperty, value);
        }

        public float CornerRadius
        {
            get => (float)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }
    }

    public enum ScrollOrientation
    {
        Vertical,
        Horizontal,
        Both,
        Neither
    }

    public enum ScrollBarVisibility
    {
        Default,
        Always,
        Never
    }

    public enum ScrollToPosition
    {
        MakeVisible,
        Start,
        Center,
        End
    }

    public class ScrolledEventArgs : EventArgs
    {
        public ScrolledEventArgs(double x, double y)
        {
            ScrollX = x;
            ScrollY = y;
        }

        public double ScrollX { get; }

        public double ScrollY { get; }
    }

    public class ScrollToRequestedEventArgs : EventArgs
    {
        public ScrollToRequestedEventArgs(double scrollX, double scrollY, bool shouldAnimate)
        {
            ScrollX = scrollX;
            ScrollY = scrollY;
            ShouldAnimate = shouldAnimate;
        }

        public ScrollToRequestedEventArgs(Element element, ScrollToPosition position, bool shouldAnimate)
        {
            Element = element;
            Position = position;
            ShouldAnimate = shouldAnimate;
        }

        public Element Element { get; }

        public ScrollToPosition Position { get; }

        public double ScrollX { get; }

        public double ScrollY { get; }

        public bool ShouldAnimate { get; }
    }

    public interface IScrollViewController : ILayoutController
    {
        event EventHandler<ScrollToRequestedEventArgs> ScrollToRequested;
    }

    [ContentProperty(nameof(Content))]
    public class ScrollView : Layout, IScrollViewController
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ScrollView), null,
            propertyChanged: (b, o, n) => ((ScrollView)b).OnContentChanged((View)o, (View)n));

        public static readonly BindableProperty OrientationProperty = BindableProperty.Create(nameof(Orientation), typeof(ScrollOrientation), typeof(ScrollView), ScrollOrientation.Vertical);

        public event EventHandler<ScrolledEventArgs> Scrolled;

        public event EventHandler<ScrollToRequestedEventArgs> ScrollToRequested;

        public View Content
        {
            get => (View)GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        public ScrollOrientation Orientation
        {
            get => (ScrollOrientation)GetValue(OrientationProperty);
            set => SetValue(OrientationProperty, value);
        }

        public double ScrollX { get; private set; }

        public double ScrollY { get; private set; }

        /// <summary>
        /// Completes at once, sets ScrollX and ScrollY itself and raises Scrolled synchronously. In
        /// Xamarin.Forms the task finishes only when the platform reports the scroll as done, and
        /// the position and the Scrolled event come from that report.
        /// </summary>
        public Task ScrollToAsync(double x, double y, bool animated)
        {
            ScrollX = x;
            ScrollY = y;
            ScrollToRequested?.Invoke(this, new ScrollToRequestedEventArgs(x, y, animated));
            Scrolled?.Invoke(this, new ScrolledEventArgs(x, y));
            return Task.CompletedTask;
        }

        /// <summary>
        /// Leaves ScrollX and ScrollY unchanged and raises no Scrolled event. It also accepts any
        /// element, whereas Xamarin.Forms throws ArgumentException when the element does not belong
        /// to this ScrollView.
        /// </summary>
        public Task ScrollToAsync(Element element, ScrollToPosition position, bool animated)
        {
            ScrollToRequested?.Invoke(this, new ScrollToRequestedEventArgs(element, position, animated));
            return Task.CompletedTask;
        }

        private void OnContentChanged(View oldContent, View newContent)
        {
            if (oldContent != null)
            {
                RemoveLogicalChild(oldContent);
            }

            if (newContent != null)
            {
                AddLogicalChild(newContent);
            }
        }
    }

    [ContentProperty(nameof(Content))]
    public class RefreshView : ContentView
    {
        public static readonly BindableProperty IsRefreshingProperty = BindableProperty.Create(nameof(IsRefreshing), typeof(bool), typeof(RefreshView), false, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((RefreshView)b).OnIsRefreshingChanged((bool)n));

        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(RefreshView), null,
            propertyChanged: (b, o, n) => ((RefreshView)b).OnCommandChanged((ICommand)o, (ICommand)n));

        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(RefreshView), null);

        public event EventHandler Refreshing;

        public bool IsRefreshing
        {
            get => (bool)GetValue(IsRefreshingProperty);
            set => SetValue(IsRefreshingProperty, value);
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

        private void OnIsRefreshingChanged(bool refreshing)
        {
            if (!refreshing)
            {
                return;
            }

            Refreshing?.Invoke(this, EventArgs.Empty);
            var command = Command;
            if (command != null && command.CanExecute(CommandParameter))
            {
                command.Execute(CommandParameter);
            }
        }

        private void OnCommandChanged(ICommand oldCommand, ICommand newCommand)
        {
            if (oldCommand != null)
            {
                oldCommand.CanExecuteChanged -= OnCanExecuteChanged;
            }

            if (newCommand != null)
            {
                newCommand.CanExecuteChanged += OnCanExecuteChanged;
            }

            OnCanExecuteChanged(this, EventArgs.Empty);
        }

        private void OnCanExecuteChanged(object sender, EventArgs e)
        {
            IsEnabled = Command?.CanExecute(CommandParameter) ?? true;
        }
    }

    public static class BindableLayout
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.CreateAttached("ItemsSource", typeof(IEnumerable), typeof(Layout<View>), null,
            propertyChanged: (b, o, n) => GetController(b).Refresh());

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.CreateAttached("ItemTemplate", typeof(DataTemplate), typeof(Layout<View>), null,
            propertyChanged: (b, o, n) => GetController(b).Refresh());

        public static readonly BindableProperty ItemTemplateSelectorProperty = BindableProperty.CreateAttached("ItemTemplateSelector", typeof(DataTemplateSelector), typeof(Layout<View>), null,
            propertyChanged: (b, o, n) => GetController(b).Refresh());

        public static readonly BindableProperty EmptyViewProperty = BindableProperty.CreateAttached("EmptyView", typeof(object), typeof(Layout<View>), null,
            propertyChanged: (b, o, n) => GetController(b).Refresh());

        public static readonly BindableProperty EmptyViewTemplateProperty = BindableProperty.CreateAttached("EmptyViewTemplate", typeof(DataTemplate), typeof(Layout<View>), null,
            propertyChanged: (b, o, n) => GetController(b).Refresh());

        private static readonly BindableProperty ControllerProperty = BindableProperty.CreateAttached("BindableLayoutController", typeof(Controller), typeof(Layout<View>), null);

        public static IEnumerable GetItemsSource(BindableObject b) => (IEnumerable)b.GetValue(ItemsSourceProperty);

        public static void SetItemsSource(BindableObject b, IEnumerable value) => b.SetValue(ItemsSourceProperty, value);

        public static DataTemplate GetItemTemplate(BindableObject b) => (DataTemplate)b.GetValue(ItemTemplateProperty);

        public static void SetItemTemplate(BindableObject b, DataTemplate value) => b.SetValue(ItemTemplateProperty, value);

        public static DataTemplateSelector GetItemTemplateSelector(BindableObject b) => (DataTemplateSelector)b.GetValue(ItemTemplateSelectorProperty);

        public static void SetItemTemplateSelector(BindableObject b, DataTemplateSelector value) => b.SetValue(ItemTemplateSelectorProperty, value);

        public static object GetEmptyView(BindableObject b) => b.GetValue(EmptyViewProperty);

        public static void SetEmptyView(BindableObject b, object value) => b.SetValue(EmptyViewProperty, value);

        public static DataTemplate GetEmptyViewTemplate(BindableObject b) => (DataTemplate)b.GetValue(EmptyViewTemplateProperty);

        public static void SetEmptyViewTemplate(BindableObject b, DataTemplate value) => b.SetValue(EmptyViewTemplateProperty, value);

        private static Controller GetController(BindableObject bindable)
        {
            var controller = (Controller)bindable.GetValue(ControllerProperty);
            if (controller == null)
            {
                controller = new Controller((Layout<View>)bindable);
                bindable.SetValue(ControllerProperty, controller);
            }

            return controller;
        }

        private sealed class Controller
        {
            private readonly Layout<View> _layout;
            private INotifyCollectionChanged _observed;
            private bool _showingEmpty;

            public Controller(Layout<View> layout)
            {
                _layout = layout;
            }

            public void Refresh()
            {
                var source = GetItemsSource(_layout);
                if (_observed != null)
                {
                    _observed.CollectionChanged -= OnCollectionChanged;
                    _observed = null;
                }

                if (source is INotifyCollectionChanged observable)
                {
                    _observed = observable;
                    _observed.CollectionChanged += OnCollectionChanged;
                }

                Rebuild();
            }

            private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
            {
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add when e.NewStartingIndex >= 0 && !_showingEmpty:
                        for (var i = 0; i < e.NewItems.Count; i++)
                        {
                            _layout.Children.Insert(e.NewStartingIndex + i, CreateItemView(e.NewItems[i]));
                        }

                        break;
                    case NotifyCollectionChangedAction.Remove when e.OldStartingIndex >= 0 && GetItemsSource(_layout).Cast<object>().Any():
                        for (var i = 0; i < e.OldItems.Count; i++)
                        {
                            _layout.Children.RemoveAt(e.OldStartingIndex);
                        }

                        break;
                    default:
                        Rebuild();
                        break;
                }
            }

            private void Rebuild()
            {
                _showingEmpty = false;
                _layout.Children.Clear();
                var source = GetItemsSource(_layout);
                if (source == null)
                {
                    return;
                }

                var items = source.Cast<object>().ToList();
                if (items.Count == 0)
                {
                    var empty = CreateEmptyView();
                    if (empty != null)
                    {
                        _showingEmpty = true;
                        _layout.Children.Add(empty);
                    }

                    return;
                }

                foreach (var item in items)
                {
                    _layout.Children.Add(CreateItemView(item));
                }
            }

            private View CreateEmptyView()
            {
                var template = GetEmptyViewTemplate(_layout);
                var empty = GetEmptyView(_layout);
                if (template != null)
                {
                    var view = (View)template.CreateContent();
                    view.BindingContext = empty;
                    return view;
                }

                if (empty is View emptyView)
                {
                    return emptyView;
                }

                return empty != null ? new Label { Text = empty.ToString() } : null;
            }

            private View CreateItemView(object item)
            {
                var template = GetItemTemplate(_layout) ?? GetItemTemplateSelector(_layout);
                if (template is DataTemplateSelector selector)
                {
                    template = selector.SelectTemplate(item, _layout);
                }

                View view;
                if (template == null)
                {
                    view = new Label { Text = item?.ToString() };
                }
                else
                {
                    var content = template.CreateContent();
                    view = content as View ?? (content as ViewCell)?.View;
                }

                view.BindingContext = item;
                return view;
            }
        }
    }
}
