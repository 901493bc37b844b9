// Stand-in for Xamarin.Forms' bindings (BindingBase, Binding, MultiBinding, TemplateBinding, RelativeSource, AppThemeBinding): path bindings over INotifyPropertyChanged.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Xamarin.Forms
{
    /// <summary>
    /// Bindings walk a dotted path, including bracketed indexers, by reflection from a source
    /// object, and subscribe to INotifyPropertyChanged at each step so that changes re-evaluate the
    /// path and push the converted, formatted value into a BindableProperty. TwoWay and
    /// OneWayToSource write back to the last member of the path. TemplateBinding wraps a Binding
    /// whose source is the templated parent. MultiBinding binds each child into a hidden proxy
    /// element and combines the proxies' values. AppThemeBinding picks its Light, Dark or Default
    /// value from the application theme.
    /// </summary>
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public interface IMultiValueConverter
    {
        object Convert(object[] values, Type targetType, object parameter, CultureInfo culture);

        object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture);
    }

    public abstract class BindingBase
    {
        public static readonly object DoNothing = new object();

        public BindingMode Mode { get; set; }

        public string StringFormat { get; set; }

        public object TargetNullValue { get; set; }

        public object FallbackValue { get; set; }

        internal virtual bool IsRelative => false;

        internal BindingMode GetRealizedMode(BindableProperty property)
        {
            return Mode != BindingMode.Default ? Mode : property.DefaultBindingMode;
        }

        internal abstract void Apply(object context, BindableObject target, BindableProperty property);

        internal abstract void Unapply();

        internal abstract BindingBase Clone();

        internal virtual void OnTargetValueChanged(BindableObject target, BindableProperty property, object value)
        {
        }

        internal object FormatValue(object value)
        {
            if (value == null && TargetNullValue != null)
            {
                return TargetNullValue;
            }

            if (!string.IsNullOrEmpty(StringFormat) && value != null)
            {
                return string.Format(CultureInfo.CurrentCulture, StringFormat, value);
            }

            return value;
        }

        internal void PushToTarget(BindableObject target, BindableProperty property, object value)
        {
            if (value == DoNothing)
            {
                return;
            }

            if (value == BindableProperty.UnsetValue)
            {
                value = FallbackValue ?? property.GetDefaultValue(target);
            }

            if (property.TryConvert(ref value))
            {
                target.SetValueFromBinding(property, value);
            }
        }
    }

    public sealed class Binding : BindingBase
    {
        public const string SelfPath = ".";

        private BindingExpression _expression;

        public Binding()
        {
        }

        public Binding(string path, BindingMode mode = BindingMode.Default, IValueConverter converter = null, object converterParameter = null,
            string stringFormat = null, object source = null)
        {
            Path = path;
            Mode = mode;
            Converter = converter;
            ConverterParameter = converterParameter;
            StringFormat = stringFormat;
            Source = source;
        }

        public string Path { get; set; } = SelfPath;

        public IValueConverter Converter { get; set; }

        public object ConverterParameter { get; set; }

        public object Source { get; set; }

        /// <summary>
        /// The value is stored and copied by Clone, but nothing here reads it, so writes back to
        /// the source follow every target change. In Xamarin.Forms, a named event makes the source
        /// update wait until the target raises that event.
        /// </summary>
        public string UpdateSourceEventName { get; set; }

        internal override bool IsRelative => Source is RelativeBindingSource;

        internal override void Apply(object context, BindableObject target, BindableProperty property)
        {
            _expression?.Dispose();
            object source;
            // A relative source is resolved only once, when the binding is applied. If nothing
            // matches yet, the binding stays inactive until it is applied again. Xamarin.Forms
            // instead keeps watching the parent chain and binds once a matching ancestor appears.
            if (Source is RelativeBindingSource relative)
            {
                if (!relative.TryResolve(target, out source))
                {
                    _expression = null;
                    return;
                }
            }
            else
            {
                source = Source ?? context;
            }

            _expression = new BindingExpression(this, target, property, source);
            _expression.Start();
        }

        internal override void Unapply()
        {
            _expression?.Dispose();
            _expression = null;
        }

        internal override BindingBase Clone()
        {
            return new Binding(Path, Mode, Converter, ConverterParameter, StringFormat, Source)
            {
                FallbackValue = FallbackValue,
                TargetNullValue = TargetNullValue,
                UpdateSourceEventName = UpdateSourceEventName
            };
        }

        internal override void OnTargetValueChanged(BindableObject target, BindableProperty property, object value)
        {
            _expression?.PushToSource(value);
        }
    }

    internal sealed class BindingExpression : IDisposable
    {
        private readonly Binding _binding;
        private readonly BindableObject _target;
        private readonly BindableProperty _property;
        private readonly object _source;
        private readonly List<PathPart> _parts;
        private readonly List<Action> _unsubscribers = new List<Action>();
        private object _leafOwner;
        private PathPart _leaf;
        private bool _disposed;
        private bool _pushingToSource;

        public BindingExpression(Binding binding, BindableObject target, BindableProperty property, object source)
        {
            _binding = binding;
            _target = target;
            _property = property;
            _source = source;
            _parts = PathPart.Parse(binding.Path);
        }

        private BindingMode Mode => _binding.GetRealizedMode(_property);

        public void Start()
        {
            var mode = Mode;
            if (mode == BindingMode.OneWayToSource)
            {
                Evaluate(false);
                PushToSource(_target.GetValue(_property));
                return;
            }

            Evaluate(mode != BindingMode.OneTime);
            PushTarget();
        }

        public void PushToSource(object value)
        {
            var mode = Mode;
            if (_disposed || _pushingToSource || (mode != BindingMode.TwoWay && mode != BindingMode.OneWayToSource))
            {
                return;
            }

            if (_leaf == null || _leafOwner == null)
            {
                return;
            }

            var targetType = _leaf.GetMemberType(_leafOwner);
            if (targetType == null)
            {
                return;
            }

            if (_binding.Converter != null)
            {
                value = _binding.Converter.ConvertBack(value, targetType, _binding.ConverterParameter, CultureInfo.CurrentUICulture);
                if (value == BindingBase.DoNothing)
                {
                    return;
                }
            }

            if (value != null && !targetType.IsInstanceOfType(value))
            {
                if (!TypeConversion.TryConvert(value, targetType, out var converted))
                {
                    return;
                }

                value = converted;
            }

            _pushingToSource = true;
            try
            {
                _leaf.SetValue(_leafOwner, value);
            }
            finally
            {
                _pushingToSource = false;
            }
        }

        public void Dispose()
        {
            _disposed = true;
            Unsubscribe();
        }

        private void Unsubscribe()
        {
            foreach (var unsubscribe in _unsubscribers)
            {
                unsubscribe();
            }

            _unsubscribers.Clear();
        }

        private object Evaluate(bool subscribe)
        {
            Unsubscribe();
            _leafOwner = null;
            _leaf = null;
            var current = _source;
            if (_parts.Count == 0)
            {
                return current;
            }

            for (var i = 0; i < _parts.Count; i++)
            {
                var part = _parts[i];
                if (current == null)
                {
                    return BindableProperty.UnsetValue;
                }

                if (subscribe)
                {
                    Subscribe(current, part);
                }

                if (i == _parts.Count - 1)
                {
                    _leafOwner = current;
                    _leaf = part;
                }

                if (!part.TryGetValue(current, out current))
                {
                    return BindableProperty.UnsetValue;
                }
            }

            return current;
        }

        private void Subscribe(object owner, PathPart part)
        {
            if (owner is INotifyPropertyChanged notifier)
            {
                PropertyChangedEventHandler handler = (s, e) =>
                {
                    if (string.IsNullOrEmpty(e.PropertyName) || part.Matches(e.PropertyName))
                    {
                        OnSourceChanged();
                    }
                };
                notifier.PropertyChanged += handler;
                _unsubscribers.Add(() => notifier.PropertyChanged -= handler);
            }
        }

        private void OnSourceChanged()
        {
            if (_disposed || _pushingToSource)
            {
                return;
            }

            var mode = Mode;
            if (mode == BindingMode.OneWayToSource)
            {
                Evaluate(true);
                return;
            }

            PushTarget();
        }

        private void PushTarget()
        {
            var value = Evaluate(true);
            if (value == BindableProperty.UnsetValue)
            {
                _binding.PushToTarget(_target, _property, BindableProperty.UnsetValue);
                return;
            }

            if (_binding.Converter != null)
            {
                value = _binding.Converter.Convert(value, _property.ReturnType, _binding.ConverterParameter, CultureInfo.CurrentUICulture);
                if (value == BindableProperty.UnsetValue)
                {
                    _binding.PushToTarget(_target, _property, BindableProperty.UnsetValue);
                    return;
                }
            }

            _binding.PushToTarget(_target, _property, _binding.FormatValue(value));
        }
    }

    internal sealed class PathPart
    {
        private PathPart(string name, string indexArgument)
        {
            Name = name;
            IndexArgument = indexArgument;
        }

        public string Name { get; }

        public string IndexArgument { get; }

        public bool IsIndexer => IndexArgument != null;

        public static List<PathPart> Parse(string path)
        {
            var parts = new List<PathPart>();
            if (string.IsNullOrWhiteSpace(path) || path.Trim() == Binding.SelfPath)
            {
                return parts;
            }

            foreach (var raw in path.Trim().Split('.'))
            {
                var segment = raw.Trim();
                if (segment.Length == 0)
                {
                    continue;
                }

                var bracket = segment.IndexOf('[');
                if (bracket < 0)
                {
                    parts.Add(new PathPart(segment, null));
                    continue;
                }

                if (bracket > 0)
                {
                    parts.Add(new PathPart(segment.Substring(0, bracket), null));
                }

                var rest = segment.Substring(bracket);
                while (rest.StartsWith("[", StringComparison.Ordinal))
                {
                    var end = rest.IndexOf(']');
                    parts.Add(new PathPart("Item", rest.Substring(1, end - 1).Trim()));
                    rest = rest.Substring(end + 1);
                }
            }

            return parts;
        }

        public bool Matches(string propertyName)
        {
            if (IsIndexer)
            {
                return propertyName == "Item" || propertyName == "Item[]" || propertyName == "Item[" + IndexArgument + "]";
            }

            return propertyName == Name;
        }

        public bool TryGetValue(object owner, out object value)
        {
            value = null;
            if (IsIndexer)
            {
                if (owner is Array array && int.TryParse(IndexArgument, out var arrayIndex))
                {
                    if (arrayIndex < 0 || arrayIndex >= array.Length)
                    {
                        return false;
                    }

                    value = array.GetValue(arrayIndex);
                    return true;
                }

                var indexer = FindIndexer(owner.GetType(), out var argument);
                if (indexer == null)
                {
                    return false;
                }

                try
                {
                    value = indexer.GetValue(owner, new[] { argument });
                    return true;
                }
                catch (TargetInvocationException)
                {
                    return false;
                }
            }

            var property = FindProperty(owner.GetType());
            if (property != null && property.CanRead)
            {
                value = property.GetValue(owner);
                return true;
            }

            var field = owner.GetType().GetField(Name, BindingFlags.Public | BindingFlags.Instance);
            if (field != null)
            {
                value = field.GetValue(owner);
                return true;
            }

            return false;
        }

        public Type GetMemberType(object owner)
        {
            if (IsIndexer)
            {
                return FindIndexer(owner.GetType(), out _)?.PropertyType;
            }

            var property = FindProperty(owner.GetType());
            if (property != null)
            {
                return property.CanWrite ? property.PropertyType : null;
            }

            return owner.GetType().GetField(Name, BindingFlags.Public | BindingFlags.Instance)?.FieldType;
        }

        public void SetValue(object owner, object value)
        {
            if (IsIndexer)
            {
                var indexer = FindIndexer(owner.GetType(), out var argument);
                indexer?.SetValue(owner, value, new[] { argument });
                return;
            }

            var property = FindProperty(owner.GetType());
            if (property != null)
            {
                property.SetValue(owner, value);
                return;
            }

            owner.GetType().GetField(Name, BindingFlags.Public | BindingFlags.Instance)?.SetValue(owner, value);
        }

        private PropertyInfo FindProperty(Type type)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var property = t.GetProperty(Name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (property != null && property.GetIndexParameters().Length == 0)
                {
                    return property;
                }
            }

            foreach (var iface in type.GetInterfaces())
            {
                var property = iface.GetProperty(Name);
                if (property != null)
                {
                    return property;
                }
            }

            return null;
        }

        private PropertyInfo FindIndexer(Type type, out object argument)
        {
            argument = null;
            var candidates = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Concat(type.GetInterfaces().SelectMany(i => i.GetProperties()))
                .Where(p => p.GetIndexParameters().Length == 1);
            foreach (var candidate in candidates)
            {
                var parameterType = candidate.GetIndexParameters()[0].ParameterType;
                if (parameterType == typeof(string) || parameterType == typeof(object))
                {
                    argument = IndexArgument;
                    return candidate;
                }

                if (TypeConversion.TryConvertFromString(IndexArgument, parameterType, out var converted))
                {
                    argument = converted;
                    return candidate;
                }
            }

            return null;
        }
    }

    public enum RelativeBindingSourceMode
    {
        TemplatedParent,
        Self,
        FindAncestor,
        FindAncestorBindingContext
    }

    public sealed class RelativeBindingSource
    {
        public RelativeBindingSource(RelativeBindingSourceMode mode, Type ancestorType = null, int ancestorLevel = 1)
        {
            Mode = mode;
            AncestorType = ancestorType;
            AncestorLevel = ancestorLevel;
        }

        public static RelativeBindingSource Self { get; } = new RelativeBindingSource(RelativeBindingSourceMode.Self);

        public static RelativeBindingSource TemplatedParent { get; } = new RelativeBindingSource(RelativeBindingSourceMode.TemplatedParent);

        public RelativeBindingSourceMode Mode { get; }

        public Type AncestorType { get; }

        public int AncestorLevel { get; }

        internal bool TryResolve(BindableObject target, out object source)
        {
            source = null;
            switch (Mode)
            {
                case RelativeBindingSourceMode.Self:
                    source = target;
                    return true;
                case RelativeBindingSourceMode.TemplatedParent:
                    source = (target as Element)?.TemplatedParent;
                    return source != null;
                default:
                    var level = 0;
                    for (var element = (target as Element)?.Parent; element != null; element = element.Parent)
                    {
                        var candidate = Mode == RelativeBindingSourceMode.FindAncestor ? element : element.BindingContext;
                        if (candidate != null && AncestorType != null && AncestorType.IsInstanceOfType(candidate) && ++level >= AncestorLevel)
                        {
                            source = candidate;
                            return true;
                        }
                    }

                    return false;
            }
        }
    }

    public sealed class TemplateBinding : BindingBase
    {
        private readonly Binding _inner;

        public TemplateBinding()
            : this(Binding.SelfPath)
        {
        }

        public TemplateBinding(string path, BindingMode mode = BindingMode.Default, IValueConverter converter = null, object converterParameter = null,
            string stringFormat = null)
        {
            Path = path;
            Mode = mode;
            Converter = converter;
            ConverterParameter = converterParameter;
            StringFormat = stringFormat;
            _inner = new Binding();
        }

        public string Path { get; set; }

        public IValueConverter Converter { get; set; }

        public object ConverterParameter { get; set; }

        internal override bool IsRelative => true;

        internal override void Apply(object context, BindableObject target, BindableProperty property)
        {
            _inner.Path = Path;
            _inner.Mode = Mode;
            _inner.Converter = Converter;
            _inner.ConverterParameter = ConverterParameter;
            _inner.StringFormat = StringFormat;
            _inner.FallbackValue = FallbackValue;
            _inner.TargetNullValue = TargetNullValue;
            _inner.Source = RelativeBindingSource.TemplatedParent;
            _inner.Apply(context, target, property);
        }

        internal override void Unapply()
        {
            _inner.Unapply();
        }

        internal override BindingBase Clone()
        {
            return new TemplateBinding(Path, Mode, Converter, ConverterParameter, StringFormat) { FallbackValue = FallbackValue, TargetNullValue = TargetNullValue };
        }

        internal override void OnTargetValueChanged(BindableObject target, BindableProperty property, object value)
        {
            _inner.OnTargetValueChanged(target, property, value);
        }
    }

    [ContentProperty(nameof(Bindings))]
    public sealed class MultiBinding : BindingBase
    {
        private static readonly BindableProperty ValueProperty = BindableProperty.Create("Value", typeof(object), typeof(MultiBinding), null);
        private readonly List<Proxy> _proxies = new List<Proxy>();
        private BindableObject _target;
        private BindableProperty _property;
        private bool _applying;

        public IList<BindingBase> Bindings { get; set; } = new List<BindingBase>();

        public IMultiValueConverter Converter { get; set; }

        public object ConverterParameter { get; set; }

        internal override bool IsRelative => Bindings.Any(b => b.IsRelative);

        /// <summary>
        /// Values flow only from the children to the target. This class overrides no
        /// OnTargetValueChanged and never calls IMultiValueConverter.ConvertBack, so TwoWay and
        /// OneWayToSource write nothing back. Xamarin.Forms splits the target value with
        /// ConvertBack and pushes the parts into the child bindings' sources.
        /// </summary>
        internal override void Apply(object context, BindableObject target, BindableProperty property)
        {
            Unapply();
            _target = target;
            _property = property;
            _applying = true;
            foreach (var binding in Bindings)
            {
                var proxy = new Proxy(this, target as Element);
                _proxies.Add(proxy);
                proxy.SetBinding(ValueProperty, binding.Clone());
                proxy.BindingContext = context;
            }

            _applying = false;
            Update();
        }

        internal override void Unapply()
        {
            foreach (var proxy in _proxies)
            {
                proxy.UnapplyBindings();
            }

            _proxies.Clear();
        }

        internal override BindingBase Clone()
        {
            return new MultiBinding
            {
                Bindings = Bindings.Select(b => b.Clone()).ToList(),
                Converter = Converter,
                ConverterParameter = ConverterParameter,
                Mode = Mode,
                StringFormat = StringFormat,
                FallbackValue = FallbackValue,
                TargetNullValue = TargetNullValue
            };
        }

        private void Update()
        {
            if (_applying || _target == null)
            {
                return;
            }

            var values = _proxies.Select(p => p.GetValue(ValueProperty)).ToArray();
            object value;
            if (Converter != null)
            {
                value = Converter.Convert(values, _property.ReturnType, ConverterParameter, CultureInfo.CurrentUICulture);
            }
            else if (!string.IsNullOrEmpty(StringFormat))
            {
                value = string.Format(CultureInfo.CurrentCulture, StringFormat, values);
            }
            else
            {
                value = FallbackValue ?? BindableProperty.UnsetValue;
            }

            if (value == null && TargetNullValue != null)
            {
                value = TargetNullValue;
            }

            PushToTarget(_target, _property, value);
        }

        private sealed class Proxy : Element
        {
            private readonly MultiBinding _owner;

            public Proxy(MultiBinding owner, Element host)
            {
                _owner = owner;
                ProxyHost = host;
            }

            internal override Element BindingParent => ProxyHost;

            private Element ProxyHost { get; }

            protected override void OnPropertyChanged(string propertyName = null)
            {
                base.OnPropertyChanged(propertyName);
                if (propertyName == "Value")
                {
                    _owner.Update();
                }
            }
        }
    }

    public enum OSAppTheme
    {
        Unspecified,
        Light,
        Dark
    }

    public sealed class AppThemeBinding : BindingBase
    {
        private BindableObject _target;
        private BindableProperty _property;

        public object Light { get; set; }

        public object Dark { get; set; }

        public object Default { get; set; }

        internal override void Apply(object context, BindableObject target, BindableProperty property)
        {
            Unapply();
            _target = target;
            _property = property;
            Application.ThemeChanged += OnThemeChanged;
            Push();
        }

        internal override void Unapply()
        {
            Application.ThemeChanged -= OnThemeChanged;
            _target = null;
        }

        internal override BindingBase Clone()
        {
            return new AppThemeBinding { Light = Light, Dark = Dark, Default = Default, Mode = Mode };
        }

        private void OnThemeChanged(object sender, EventArgs e)
        {
            Push();
        }

        private void Push()
        {
            if (_target == null)
            {
                return;
            }

            var theme = Application.Current?.UserAppTheme is OSAppTheme user && user != OSAppTheme.Unspecified
                ? user
                : Application.Current?.RequestedTheme ?? OSAppTheme.Light;
            // A Light or Dark value that was explicitly set to null falls back to Default here.
            // Xamarin.Forms tracks whether each one was set, and then keeps the null.
            var value = theme == OSAppTheme.Dark ? Dark ?? Default : Light ?? Default;
            PushToTarget(_target, _property, value);
        }
    }
}
