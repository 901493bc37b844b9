// Stand-in for Xamarin.Forms' BindableObject and BindableProperty: property store with defaults, callbacks, bindings and change notifications.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Xamarin.Forms
{
    public enum BindingMode
    {
        Default,
        TwoWay,
        OneWay,
        OneWayToSource,
        OneTime
    }

    public sealed class BindableProperty
    {
        public delegate bool ValidateValueDelegate(BindableObject bindable, object value);

        public delegate bool ValidateValueDelegate<in TPropertyType>(BindableObject bindable, TPropertyType value);

        public delegate void BindingPropertyChangedDelegate(BindableObject bindable, object oldValue, object newValue);

        public delegate void BindingPropertyChangedDelegate<in TPropertyType>(BindableObject bindable, TPropertyType oldValue, TPropertyType newValue);

        public delegate void BindingPropertyChangingDelegate(BindableObject bindable, object oldValue, object newValue);

        public delegate object CoerceValueDelegate(BindableObject bindable, object value);

        public delegate object CreateDefaultValueDelegate(BindableObject bindable);

        public static readonly object UnsetValue = new object();

        private BindableProperty(string propertyName, Type returnType, Type declaringType, object defaultValue, BindingMode defaultBindingMode,
            ValidateValueDelegate validateValue, BindingPropertyChangedDelegate propertyChanged, BindingPropertyChangingDelegate propertyChanging,
            CoerceValueDelegate coerceValue, CreateDefaultValueDelegate defaultValueCreator, bool isReadOnly, bool isAttached)
        {
            if (propertyName == null)
            {
                throw new ArgumentNullException(nameof(propertyName));
            }

            // A mode outside the enum is not rejected here, where Xamarin.Forms throws
            // ArgumentException for it.
            if (defaultBindingMode == BindingMode.Default)
            {
                defaultBindingMode = BindingMode.OneWay;
            }

            PropertyName = propertyName;
            ReturnType = returnType ?? throw new ArgumentNullException(nameof(returnType));
            // A null declaringType is accepted here, where Xamarin.Forms throws
            // ArgumentNullException.
            DeclaringType = declaringType;
            if (defaultValue == null && returnType.IsValueType && Nullable.GetUnderlyingType(returnType) == null)
            {
                defaultValue = Activator.CreateInstance(returnType);
            }
            else if (defaultValue != null && !returnType.IsInstanceOfType(defaultValue) && TypeConversion.TryConvert(defaultValue, returnType, out var converted))
            {
                defaultValue = converted;
            }

            DefaultValue = defaultValue;
            DefaultBindingMode = defaultBindingMode;
            ValidateValue = validateValue;
            PropertyChanged = propertyChanged;
            PropertyChanging = propertyChanging;
            CoerceValue = coerceValue;
            DefaultValueCreator = defaultValueCreator;
            IsReadOnly = isReadOnly;
            IsAttached = isAttached;
        }

        public string PropertyName { get; }

        public Type ReturnType { get; }

        public Type DeclaringType { get; }

        public object DefaultValue { get; }

        public BindingMode DefaultBindingMode { get; }

        public bool IsReadOnly { get; }

        internal bool IsAttached { get; }

        internal ValidateValueDelegate ValidateValue { get; }

        internal BindingPropertyChangedDelegate PropertyChanged { get; }

        internal BindingPropertyChangingDelegate PropertyChanging { get; }

        internal CoerceValueDelegate CoerceValue { get; }

        internal CreateDefaultValueDelegate DefaultValueCreator { get; }

        public static BindableProperty Create(string propertyName, Type returnType, Type declaringType, object defaultValue = null,
            BindingMode defaultBindingMode = BindingMode.OneWay, ValidateValueDelegate validateValue = null,
            BindingPropertyChangedDelegate propertyChanged = null, BindingPropertyChangingDelegate propertyChanging = null,
            CoerceValueDelegate coerceValue = null, CreateDefaultValueDelegate defaultValueCreator = null)
        {
            return new BindableProperty(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, validateValue,
                propertyChanged, propertyChanging, coerceValue, defaultValueCreator, false, false);
        }

        public static BindableProperty CreateAttached(string propertyName, Type returnType, Type declaringType, object defaultValue,
            BindingMode defaultBindingMode = BindingMode.OneWay, ValidateValueDelegate validateValue = null,
            BindingPropertyChangedDelegate propertyChanged = null, BindingPropertyChangingDelegate propertyChanging = null,
            CoerceValueDelegate coerceValue = null, CreateDefaultValueDelegate defaultValueCreator = null)
        {
            return new BindableProperty(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, validateValue,
                propertyChanged, propertyChanging, coerceValue, defaultValueCreator, false, true);
        }

        public static BindablePropertyKey CreateReadOnly(string propertyName, Type returnType, Type declaringType, object defaultValue,
            BindingMode defaultBindingMode = BindingMode.OneWayToSource, ValidateValueDelegate validateValue = null,
            BindingPropertyChangedDelegate propertyChanged = null, BindingPropertyChangingDelegate propertyChanging = null,
            CoerceValueDelegate coerceValue = null, CreateDefaultValueDelegate defaultValueCreator = null)
        {
            return new BindablePropertyKey(new BindableProperty(propertyName, returnType, declaringType, defaultValue, defaultBindingMode,
                validateValue, propertyChanged, propertyChanging, coerceValue, defaultValueCreator, true, false));
        }

        public static BindablePropertyKey CreateAttachedReadOnly(string propertyName, Type returnType, Type declaringType, object defaultValue,
            BindingMode defaultBindingMode = BindingMode.OneWayToSource, ValidateValueDelegate validateValue = null,
            BindingPropertyChangedDelegate propertyChanged = null, BindingPropertyChangingDelegate propertyChanging = null,
            CoerceValueDelegate coerceValue = null, CreateDefaultValueDelegate defaultValueCreator = null)
        {
            return new BindablePropertyKey(new BindableProperty(propertyName, returnType, declaringType, defaultValue, defaultBindingMode,
                validateValue, propertyChanged, propertyChanging, coerceValue, defaultValueCreator, true, true));
        }

        internal object GetDefaultValue(BindableObject bindable)
        {
            return DefaultValueCreator != null ? DefaultValueCreator(bindable) : DefaultValue;
        }

        internal bool TryConvert(ref object value)
        {
            if (value == null)
            {
                return !ReturnType.IsValueType || Nullable.GetUnderlyingType(ReturnType) != null;
            }

            if (ReturnType.IsInstanceOfType(value))
            {
                return true;
            }

            if (TypeConversion.TryConvert(value, ReturnType, out var converted))
            {
                value = converted;
                return true;
            }

            return false;
        }

        public override string ToString()
        {
            return PropertyName;
        }
    }

    public sealed class BindablePropertyKey
    {
        internal BindablePropertyKey(BindableProperty property)
        {
            BindableProperty = property;
        }

        public BindableProperty BindableProperty { get; }
    }

    public abstract class BindableObject : INotifyPropertyChanged
    {
        public static readonly BindableProperty BindingContextProperty = BindableProperty.Create(nameof(BindingContext), typeof(object),
            typeof(BindableObject), null, propertyChanged: (b, o, n) => b.BindingContextPropertyChanged());

        // Safe for concurrent use: the app sets values from background threads while bindings read them.
        private readonly ConcurrentDictionary<BindableProperty, Slot> _slots = new ConcurrentDictionary<BindableProperty, Slot>();
        private bool _bindingContextInherited;
        private object _inheritedContext;

        public event PropertyChangedEventHandler PropertyChanged;

        public event PropertyChangingEventHandler PropertyChanging;

        public event EventHandler BindingContextChanged;

        public object BindingContext
        {
            get => GetValue(BindingContextProperty);
            set => SetValue(BindingContextProperty, value);
        }

        public object GetValue(BindableProperty property)
        {
            if (property == null)
            {
                throw new ArgumentNullException(nameof(property));
            }

            return GetSlot(property).Value;
        }

        public void SetValue(BindableProperty property, object value)
        {
            if (property == null)
            {
                throw new ArgumentNullException(nameof(property));
            }

            if (property.IsReadOnly)
            {
                throw new InvalidOperationException($"The BindableProperty \"{property.PropertyName}\" is readonly.");
            }

            SetValueCore(property, value, SetFlags.Local);
        }

        public void SetValue(BindablePropertyKey propertyKey, object value)
        {
            if (propertyKey == null)
            {
                throw new ArgumentNullException(nameof(propertyKey));
            }

            SetValueCore(propertyKey.BindableProperty, value, SetFlags.Local);
        }

        public void ClearValue(BindableProperty property)
        {
            // A null property throws NullReferenceException here, where Xamarin.Forms throws
            // ArgumentNullException.
            if (property.IsReadOnly)
            {
                throw new InvalidOperationException($"The BindableProperty \"{property.PropertyName}\" is readonly.");
            }

            ClearValueCore(property);
        }

        public void ClearValue(BindablePropertyKey propertyKey)
        {
            ClearValueCore(propertyKey.BindableProperty);
        }

        public bool IsSet(BindableProperty targetProperty)
        {
            return _slots.TryGetValue(targetProperty, out var slot) && slot.IsSet;
        }

        public void SetBinding(BindableProperty targetProperty, BindingBase binding)
        {
            SetBinding(targetProperty, binding, false);
        }

        public void RemoveBinding(BindableProperty property)
        {
            if (_slots.TryGetValue(property, out var slot) && slot.Binding != null)
            {
                var binding = slot.Binding;
                slot.Binding = null;
                binding.Unapply();
            }
        }

        public void UnapplyBindings()
        {
            foreach (var slot in _slots.Values.ToList())
            {
                slot.Binding?.Unapply();
            }
        }

        public static void SetInheritedBindingContext(BindableObject bindable, object value)
        {
            if (bindable == null)
            {
                return;
            }

            bindable._inheritedContext = value;
            if (bindable._slots.TryGetValue(BindingContextProperty, out var slot) && slot.IsSet && !bindable._bindingContextInherited)
            {
                if (slot.Binding != null)
                {
                    slot.Binding.Apply(value, bindable, BindingContextProperty);
                }

                return;
            }

            bindable._bindingContextInherited = true;
            bindable.SetValueCore(BindingContextProperty, value, SetFlags.Inherited);
        }

        protected virtual void OnBindingContextChanged()
        {
            BindingContextChanged?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void OnPropertyChanging([CallerMemberName] string propertyName = null)
        {
            PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));
        }

        protected void ApplyBindings()
        {
            ApplyBindingsCore(false);
        }

        internal object InheritedBindingContext => _inheritedContext;

        internal void SetBinding(BindableProperty targetProperty, BindingBase binding, bool fromStyle)
        {
            if (targetProperty == null)
            {
                throw new ArgumentNullException(nameof(targetProperty));
            }

            if (binding == null)
            {
                throw new ArgumentNullException(nameof(binding));
            }

            var slot = GetSlot(targetProperty);
            if (fromStyle && slot.IsSet && !slot.FromStyle)
            {
                return;
            }

            if (slot.Binding != null)
            {
                slot.Binding.Unapply();
            }

            slot.DynamicKey = null;
            slot.Binding = binding;
            slot.BindingFromStyle = fromStyle;
            var context = targetProperty == BindingContextProperty ? _inheritedContext : BindingContext;
            binding.Apply(context, this, targetProperty);
        }

        internal void SetValueFromStyle(BindableProperty property, object value)
        {
            SetValueCore(property, value, SetFlags.Style);
        }

        internal void SetValueFromBinding(BindableProperty property, object value)
        {
            SetValueCore(property, value, SetFlags.Binding);
        }

        // A value the platform sets (a pull, a typed text) keeps the property's bindings.
        internal void SetValueFromPlatform(BindableProperty property, object value)
        {
            SetValueCore(property, value, SetFlags.Platform);
        }

        internal void SetValueFromDynamicResource(BindableProperty property, object value)
        {
            SetValueCore(property, value, SetFlags.Dynamic);
        }

        internal bool HasBinding(BindableProperty property)
        {
            return _slots.TryGetValue(property, out var slot) && slot.Binding != null;
        }

        internal BindingBase GetBinding(BindableProperty property)
        {
            return _slots.TryGetValue(property, out var slot) ? slot.Binding : null;
        }

        internal bool IsSetFromStyle(BindableProperty property)
        {
            return _slots.TryGetValue(property, out var slot) && slot.IsSet && slot.FromStyle;
        }

        internal void ClearStyleValue(BindableProperty property)
        {
            if (_slots.TryGetValue(property, out var slot))
            {
                if (slot.BindingFromStyle && slot.Binding != null)
                {
                    var binding = slot.Binding;
                    slot.Binding = null;
                    binding.Unapply();
                }

                if (slot.DynamicFromStyle)
                {
                    slot.DynamicKey = null;
                }

                if (slot.IsSet && slot.FromStyle)
                {
                    ClearValueCore(property);
                }
            }
        }

        internal string GetDynamicResourceKey(BindableProperty property)
        {
            return _slots.TryGetValue(property, out var slot) ? slot.DynamicKey : null;
        }

        internal void SetDynamicResourceKey(BindableProperty property, string key, bool fromStyle)
        {
            var slot = GetSlot(property);
            if (fromStyle && slot.IsSet && !slot.FromStyle)
            {
                return;
            }

            if (slot.Binding != null)
            {
                var binding = slot.Binding;
                slot.Binding = null;
                binding.Unapply();
            }

            slot.DynamicKey = key;
            slot.DynamicFromStyle = fromStyle;
        }

        internal IEnumerable<KeyValuePair<BindableProperty, string>> DynamicResourceKeys =>
            _slots.Where(s => s.Value.DynamicKey != null).Select(s => new KeyValuePair<BindableProperty, string>(s.Key, s.Value.DynamicKey)).ToList();

        internal IEnumerable<KeyValuePair<BindableProperty, BindingBase>> Bindings =>
            _slots.Where(s => s.Value.Binding != null).Select(s => new KeyValuePair<BindableProperty, BindingBase>(s.Key, s.Value.Binding)).ToList();

        internal void ApplyBindingsCore(bool relativeOnly)
        {
            var context = BindingContext;
            foreach (var pair in Bindings)
            {
                if (pair.Key == BindingContextProperty)
                {
                    continue;
                }

                if (relativeOnly && !pair.Value.IsRelative)
                {
                    continue;
                }

                pair.Value.Apply(context, this, pair.Key);
            }
        }

        private void BindingContextPropertyChanged()
        {
            ApplyBindingsCore(false);
            OnBindingContextChanged();
        }

        private Slot GetSlot(BindableProperty property)
        {
            return _slots.GetOrAdd(property, (p, owner) => new Slot { Value = p.GetDefaultValue(owner) }, this);
        }

        private void ClearValueCore(BindableProperty property)
        {
            if (!_slots.TryGetValue(property, out var slot) || !slot.IsSet)
            {
                return;
            }

            if (property == BindingContextProperty)
            {
                _bindingContextInherited = true;
                slot.IsSet = false;
                SetValueCore(property, _inheritedContext, SetFlags.Inherited);
                return;
            }

            var original = slot.Value;
            var value = property.GetDefaultValue(this);
            var styleValue = slot.HasStyleValue && !slot.FromStyle ? slot.StyleValue : null;
            var restoreStyle = slot.HasStyleValue && !slot.FromStyle;
            if (restoreStyle)
            {
                value = styleValue;
            }

            var same = Equals(original, value);
            if (!same)
            {
                property.PropertyChanging?.Invoke(this, original, value);
                OnPropertyChanging(property.PropertyName);
            }

            slot.Value = value;
            slot.IsSet = restoreStyle;
            slot.FromStyle = restoreStyle;
            if (!restoreStyle)
            {
                slot.HasStyleValue = false;
            }

            if (!same)
            {
                property.PropertyChanged?.Invoke(this, original, value);
                OnPropertyChanged(property.PropertyName);
            }
        }

        private void SetValueCore(BindableProperty property, object value, SetFlags flags)
        {
            if (value == BindableProperty.UnsetValue)
            {
                ClearValueCore(property);
                return;
            }

            // A value of the wrong type that TypeConversion cannot convert throws
            // ArgumentException here, where Xamarin.Forms logs a warning and leaves the property
            // as it was.
            if (!property.TryConvert(ref value))
            {
                throw new ArgumentException($"Value of type {value?.GetType().Name ?? "null"} can not be converted to type '{property.ReturnType}' of property {property.PropertyName}", nameof(value));
            }

            if (property.ValidateValue != null && !property.ValidateValue(this, value))
            {
                throw new ArgumentException($"Value is an invalid value for {property.PropertyName}", nameof(value));
            }

            if (property.CoerceValue != null)
            {
                value = property.CoerceValue(this, value);
            }

            var slot = GetSlot(property);
            if (flags == SetFlags.Style)
            {
                slot.StyleValue = value;
                slot.HasStyleValue = true;
                if (slot.IsSet && !slot.FromStyle)
                {
                    return;
                }
            }

            if (flags == SetFlags.Local)
            {
                if (slot.Binding != null)
                {
                    var mode = slot.Binding.GetRealizedMode(property);
                    if (mode == BindingMode.OneWay || mode == BindingMode.OneTime)
                    {
                        var binding = slot.Binding;
                        slot.Binding = null;
                        binding.Unapply();
                    }
                }

                slot.DynamicKey = null;
            }

            if (property == BindingContextProperty)
            {
                _bindingContextInherited = flags == SetFlags.Inherited;
            }

            var original = slot.Value;
            // Equal values count as no change here for every property, BindingContext included,
            // where Xamarin.Forms compares BindingContext by reference, so an equal but distinct
            // context raises change events there and not here.
            var same = Equals(original, value) && (original == null || !original.GetType().IsValueType || original.GetType() == value?.GetType());
            if (!same)
            {
                property.PropertyChanging?.Invoke(this, original, value);
                OnPropertyChanging(property.PropertyName);
            }

            slot.Value = value;
            slot.IsSet = flags != SetFlags.Inherited;
            slot.FromStyle = flags == SetFlags.Style;

            // As in Xamarin.Forms: a two-way binding hands the value to its source before the change is announced.
            if (flags != SetFlags.Binding && slot.Binding != null)
            {
                slot.Binding.OnTargetValueChanged(this, property, value);
            }

            if (!same)
            {
                OnPropertyChanged(property.PropertyName);
                property.PropertyChanged?.Invoke(this, original, value);
            }
        }

        private enum SetFlags
        {
            Local,
            Platform,
            Style,
            Binding,
            Dynamic,
            Inherited
        }

        private sealed class Slot
        {
            public object Value;
            public bool IsSet;
            public bool FromStyle;
            public object StyleValue;
            public bool HasStyleValue;
            public BindingBase Binding;
            public bool BindingFromStyle;
            public string DynamicKey;
            public bool DynamicFromStyle;
        }
    }

    public static class BindableObjectExtensions
    {
        public static void SetBinding(this BindableObject self, BindableProperty targetProperty, string path, BindingMode mode = BindingMode.Default,
            IValueConverter converter = null, string stringFormat = null)
        {
            self.SetBinding(targetProperty, new Binding(path, mode, converter, stringFormat: stringFormat));
        }

        public static void SetOnAppTheme<T>(this BindableObject self, BindableProperty targetProperty, T light, T dark)
        {
            self.SetBinding(targetProperty, new AppThemeBinding { Light = light, Dark = dark });
        }
    }
}
