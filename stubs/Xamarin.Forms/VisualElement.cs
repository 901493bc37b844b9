// Stand-in for Xamarin.Forms' VisualElement and View: visual properties, styles, resources, behaviors, triggers, focus and gestures (no layout or rendering).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public interface IVisual
    {
    }

    public static class VisualMarker
    {
        public static IVisual MatchParent { get; } = new MatchParentVisual();

        public static IVisual Default { get; } = new DefaultVisual();

        public static IVisual Material { get; } = new MaterialVisual();

        private sealed class MatchParentVisual : IVisual
        {
        }

        private sealed class DefaultVisual : IVisual
        {
        }

        private sealed class MaterialVisual : IVisual
        {
        }
    }

    public class FocusEventArgs : EventArgs
    {
        public FocusEventArgs(VisualElement visualElement, bool isFocused)
        {
            VisualElement = visualElement;
            IsFocused = isFocused;
        }

        public bool IsFocused { get; }

        public VisualElement VisualElement { get; }
    }

    public interface IVisualElementController : IElementController
    {
        event EventHandler<EventArg<VisualElement>> BatchCommitted;

        event EventHandler<VisualElement.FocusRequestArgs> FocusChangeRequested;
    }

    public class VisualElement : Element, IVisualElementController, IResourcesProvider
    {
        public static readonly BindableProperty IsVisibleProperty = BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(VisualElement), true);

        public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(VisualElement), true);

        public static readonly BindableProperty OpacityProperty = BindableProperty.Create(nameof(Opacity), typeof(double), typeof(VisualElement), 1d);

        public static readonly BindableProperty BackgroundColorProperty = BindableProperty.Create(nameof(BackgroundColor), typeof(Color), typeof(VisualElement), Color.Default);

        public static readonly BindableProperty HeightRequestProperty = BindableProperty.Create(nameof(HeightRequest), typeof(double), typeof(VisualElement), -1d);

        public static readonly BindableProperty WidthRequestProperty = BindableProperty.Create(nameof(WidthRequest), typeof(double), typeof(VisualElement), -1d);

        public static readonly BindableProperty MinimumHeightRequestProperty = BindableProperty.Create(nameof(MinimumHeightRequest), typeof(double), typeof(VisualElement), -1d);

        public static readonly BindableProperty MinimumWidthRequestProperty = BindableProperty.Create(nameof(MinimumWidthRequest), typeof(double), typeof(VisualElement), -1d);

        public static readonly BindableProperty RotationProperty = BindableProperty.Create(nameof(Rotation), typeof(double), typeof(VisualElement), 0d);

        public static readonly BindableProperty ScaleProperty = BindableProperty.Create(nameof(Scale), typeof(double), typeof(VisualElement), 1d);

        public static readonly BindableProperty VisualProperty = BindableProperty.Create(nameof(Visual), typeof(IVisual), typeof(VisualElement), VisualMarker.MatchParent);

        public static readonly BindableProperty StyleProperty = BindableProperty.Create(nameof(Style), typeof(Style), typeof(VisualElement), null,
            propertyChanged: (b, o, n) => ((VisualElement)b).OnStyleChanged((Style)o, (Style)n));

        private static readonly BindablePropertyKey IsFocusedPropertyKey = BindableProperty.CreateReadOnly(nameof(IsFocused), typeof(bool), typeof(VisualElement), false);

        public static readonly BindableProperty IsFocusedProperty = IsFocusedPropertyKey.BindableProperty;

        private static readonly BindablePropertyKey WidthPropertyKey = BindableProperty.CreateReadOnly(nameof(Width), typeof(double), typeof(VisualElement), -1d);

        public static readonly BindableProperty WidthProperty = WidthPropertyKey.BindableProperty;

        private static readonly BindablePropertyKey HeightPropertyKey = BindableProperty.CreateReadOnly(nameof(Height), typeof(double), typeof(VisualElement), -1d);

        public static readonly BindableProperty HeightProperty = HeightPropertyKey.BindableProperty;

        private ResourceDictionary _resources;
        private Style _implicitStyle;
        private INavigation _navigation;
        private bool _isEnabledCore = true;

        public VisualElement()
        {
            Behaviors = new AttachedCollection<Behavior>(b => b.AttachTo(this), b => b.DetachFrom(this));
            Triggers = new AttachedCollection<TriggerBase>(t => t.AttachTo(this), t => t.DetachFrom(this));
        }

        public event EventHandler<FocusEventArgs> Focused;

        public event EventHandler<FocusEventArgs> Unfocused;

        public event EventHandler SizeChanged;

        public event EventHandler MeasureInvalidated;

        public event EventHandler ChildrenReordered;

        public event EventHandler<EventArg<VisualElement>> BatchCommitted;

        public event EventHandler<FocusRequestArgs> FocusChangeRequested;

        public bool IsVisible
        {
            get => (bool)GetValue(IsVisibleProperty);
            set => SetValue(IsVisibleProperty, value);
        }

        // As in Xamarin.Forms, an element with a command is enabled only while its own value allows it and the command can execute.
        public bool IsEnabled
        {
            get => (bool)GetValue(IsEnabledProperty) && _isEnabledCore;
            set => SetValue(IsEnabledProperty, value);
        }

        public double Opacity
        {
            get => (double)GetValue(OpacityProperty);
            set => SetValue(OpacityProperty, value);
        }

        public Color BackgroundColor
        {
            get => (Color)GetValue(BackgroundColorProperty);
            set => SetValue(BackgroundColorProperty, value);
        }

        public double HeightRequest
        {
            get => (double)GetValue(HeightRequestProperty);
            set => SetValue(HeightRequestProperty, value);
        }

        public double WidthRequest
        {
            get => (double)GetValue(WidthRequestProperty);
            set => SetValue(WidthRequestProperty, value);
        }

        public double MinimumHeightRequest
        {
            get => (double)GetValue(MinimumHeightRequestProperty);
            set => SetValue(MinimumHeightRequestProperty, value);
        }

        public double MinimumWidthRequest
        {
            get => (double)GetValue(MinimumWidthRequestProperty);
            set => SetValue(MinimumWidthRequestProperty, value);
        }

        public double Rotation
        {
            get => (double)GetValue(RotationProperty);
            set => SetValue(RotationProperty, value);
        }

        public double Scale
        {
            get => (double)GetValue(ScaleProperty);
            set => SetValue(ScaleProperty, value);
        }

        public IVisual Visual
        {
            get => (IVisual)GetValue(VisualProperty);
            set => SetValue(VisualProperty, value);
        }

        public Style Style
        {
            get => (Style)GetValue(StyleProperty);
            set => SetValue(StyleProperty, value);
        }

        public bool IsFocused => (bool)GetValue(IsFocusedProperty);

        public double Width => (double)GetValue(WidthProperty);

        public double Height => (double)GetValue(HeightProperty);

        /// <summary>
        /// Fixed at zero in this stub, so Bounds always starts at the origin. In Xamarin.Forms, X
        /// and Y are read-only bindable properties that layout sets from the element's bounds.
        /// </summary>
        public double X => 0;

        public double Y => 0;

        public Rectangle Bounds => new Rectangle(X, Y, Width, Height);

        public IList<Behavior> Behaviors { get; }

        public IList<TriggerBase> Triggers { get; }

        public INavigation Navigation
        {
            get => _navigation ?? (_navigation = new NavigationProxy(this));
            internal set => _navigation = value;
        }

        public ResourceDictionary Resources
        {
            get
            {
                if (_resources == null)
                {
                    Resources = new ResourceDictionary();
                }

                return _resources;
            }
            set
            {
                if (_resources == value)
                {
                    return;
                }

                OnPropertyChanging();
                if (_resources != null)
                {
                    _resources.ValuesChanged -= OnResourceValuesChanged;
                }

                _resources = value;
                if (_resources != null)
                {
                    _resources.ValuesChanged += OnResourceValuesChanged;
                }

                OnResourcesChanged();
                OnPropertyChanged();
            }
        }

        bool IResourcesProvider.IsResourcesCreated => _resources != null;

        internal bool IsEnabledCore
        {
            set
            {
                if (_isEnabledCore != value)
                {
                    _isEnabledCore = value;
                    OnPropertyChanged(nameof(IsEnabled));
                }
            }
        }

        /// <summary>
        /// This stub sets IsFocused itself, raises Focused and returns true whatever a handler
        /// writes to FocusRequestArgs.Result. In Xamarin.Forms, Focus only raises
        /// FocusChangeRequested and returns the Result written back, and IsFocused changes when the
        /// platform reports focus.
        /// </summary>
        public bool Focus()
        {
            if (IsFocused)
            {
                return true;
            }

            FocusChangeRequested?.Invoke(this, new FocusRequestArgs { Focus = true });
            SetValue(IsFocusedPropertyKey, true);
            Focused?.Invoke(this, new FocusEventArgs(this, true));
            return true;
        }

        /// <summary>
        /// Like Focus here, this clears IsFocused and raises Unfocused directly. In Xamarin.Forms,
        /// Unfocus only sends a FocusChangeRequested request with Focus false and leaves the state
        /// change to the platform.
        /// </summary>
        public void Unfocus()
        {
            if (!IsFocused)
            {
                return;
            }

            FocusChangeRequested?.Invoke(this, new FocusRequestArgs { Focus = false });
            SetValue(IsFocusedPropertyKey, false);
            Unfocused?.Invoke(this, new FocusEventArgs(this, false));
        }

        protected virtual void InvalidateMeasure()
        {
            MeasureInvalidated?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Empty in this stub, so no batch depth is counted. Xamarin.Forms increments a counter
        /// here so that nested batches commit only once.
        /// </summary>
        public void BatchBegin()
        {
        }

        /// <summary>
        /// Raises BatchCommitted on every call here. Xamarin.Forms decrements the batch counter and
        /// raises the event only when the counter reaches zero.
        /// </summary>
        public void BatchCommit()
        {
            BatchCommitted?.Invoke(this, new EventArg<VisualElement>(this));
        }

        internal override void RefreshResources()
        {
            base.RefreshResources();
            var style = FindImplicitStyle();
            if (style == _implicitStyle)
            {
                return;
            }

            if (Style == null)
            {
                _implicitStyle?.Unapply(this);
                style?.Apply(this);
            }

            _implicitStyle = style;
        }

        protected virtual void OnChildrenReordered()
        {
            ChildrenReordered?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raises SizeChanged itself and stores no size, so Width and Height stay at -1. In
        /// Xamarin.Forms this method is an empty hook, and SizeChanged comes from the bounds
        /// update. Because of this, an override here that skips the base call silences the event.
        /// </summary>
        protected virtual void OnSizeAllocated(double width, double height)
        {
            SizeChanged?.Invoke(this, EventArgs.Empty);
        }

        private Style FindImplicitStyle()
        {
            var own = GetType();
            for (var type = own; type != null && type != typeof(Element); type = type.BaseType)
            {
                if (TryFindResource(type.FullName, out var value) && value is Style style && (type == own || style.ApplyToDerivedTypes) && style.TargetType.IsAssignableFrom(own))
                {
                    return style;
                }
            }

            return null;
        }

        private void OnStyleChanged(Style oldStyle, Style newStyle)
        {
            if (oldStyle != null)
            {
                oldStyle.Unapply(this);
            }
            else
            {
                _implicitStyle?.Unapply(this);
            }

            if (newStyle != null)
            {
                newStyle.Apply(this);
            }
            else
            {
                _implicitStyle?.Apply(this);
            }
        }

        private void OnResourceValuesChanged(object sender, ResourcesChangedEventArgs e)
        {
            OnResourcesChanged();
        }

        public class FocusRequestArgs : EventArgs
        {
            public bool Focus { get; set; }

            public bool Result { get; set; }
        }
    }

    public class View : VisualElement, IViewController, IGestureController
    {
        public static readonly BindableProperty VerticalOptionsProperty = BindableProperty.Create(nameof(VerticalOptions), typeof(LayoutOptions), typeof(View), LayoutOptions.Fill);

        public static readonly BindableProperty HorizontalOptionsProperty = BindableProperty.Create(nameof(HorizontalOptions), typeof(LayoutOptions), typeof(View), LayoutOptions.Fill);

        public static readonly BindableProperty MarginProperty = BindableProperty.Create(nameof(Margin), typeof(Thickness), typeof(View), default(Thickness));

        private readonly ObservableCollection<IGestureRecognizer> _gestureRecognizers = new ObservableCollection<IGestureRecognizer>();

        public View()
        {
            _gestureRecognizers.CollectionChanged += OnGestureRecognizersChanged;
        }

        public LayoutOptions VerticalOptions
        {
            get => (LayoutOptions)GetValue(VerticalOptionsProperty);
            set => SetValue(VerticalOptionsProperty, value);
        }

        public LayoutOptions HorizontalOptions
        {
            get => (LayoutOptions)GetValue(HorizontalOptionsProperty);
            set => SetValue(HorizontalOptionsProperty, value);
        }

        public Thickness Margin
        {
            get => (Thickness)GetValue(MarginProperty);
            set => SetValue(MarginProperty, value);
        }

        public IList<IGestureRecognizer> GestureRecognizers => _gestureRecognizers;

        internal override IEnumerable<Element> TreeChildren => base.TreeChildren.Concat(_gestureRecognizers.OfType<Element>());

        private void OnGestureRecognizersChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (var item in e.OldItems.OfType<Element>())
                {
                    item.Parent = null;
                }
            }

            if (e.NewItems != null)
            {
                foreach (var item in e.NewItems.OfType<Element>())
                {
                    item.Parent = this;
                }
            }
        }
    }

    public interface IViewController : IVisualElementController
    {
    }

    public interface IGestureController
    {
    }
}

namespace Xamarin.Forms.Internals
{
    public class EventArg<T> : EventArgs
    {
        public EventArg(T data)
        {
            Data = data;
        }

        public T Data { get; }
    }
}
