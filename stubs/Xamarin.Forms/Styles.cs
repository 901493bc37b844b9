// Stand-in for Xamarin.Forms' resources and styling: ResourceDictionary, Style, Setter, triggers and behaviors.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms.Xaml;

namespace Xamarin.Forms
{
    public interface IResourceDictionary : IEnumerable<KeyValuePair<string, object>>
    {
        event EventHandler<ResourcesChangedEventArgs> ValuesChanged;

        bool TryGetValue(string key, out object value);
    }

    public class ResourcesChangedEventArgs : EventArgs
    {
        public ResourcesChangedEventArgs(IEnumerable<KeyValuePair<string, object>> values)
        {
            Values = values;
        }

        public IEnumerable<KeyValuePair<string, object>> Values { get; }
    }

    public class ResourceDictionary : IResourceDictionary, IDictionary<string, object>
    {
        private readonly Dictionary<string, object> _inner = new Dictionary<string, object>();
        private readonly ObservableCollection<ResourceDictionary> _merged = new ObservableCollection<ResourceDictionary>();

        public ResourceDictionary()
        {
            _merged.CollectionChanged += (s, e) =>
            {
                if (e.NewItems != null)
                {
                    foreach (ResourceDictionary dictionary in e.NewItems)
                    {
                        dictionary.ValuesChanged += OnMergedValuesChanged;
                    }
                }

                if (e.OldItems != null)
                {
                    foreach (ResourceDictionary dictionary in e.OldItems)
                    {
                        dictionary.ValuesChanged -= OnMergedValuesChanged;
                    }
                }

                RaiseValuesChanged(this);
            };
        }

        public event EventHandler<ResourcesChangedEventArgs> ValuesChanged;

        public ICollection<ResourceDictionary> MergedDictionaries => _merged;

        /// <summary>
        /// Source is only stored here, and lookups never use it. In Xamarin.Forms, setting it from
        /// code throws; when XAML sets it, the dictionary loaded from it joins lookups.
        /// </summary>
        public Uri Source { get; set; }

        public int Count => _inner.Count;

        public ICollection<string> Keys => _inner.Keys;

        public ICollection<object> Values => _inner.Values;

        bool ICollection<KeyValuePair<string, object>>.IsReadOnly => false;

        public object this[string index]
        {
            get
            {
                if (TryGetValue(index, out var value))
                {
                    return value;
                }

                throw new KeyNotFoundException($"The resource '{index}' is not present in the dictionary.");
            }
            set
            {
                _inner[index] = value;
                RaiseValuesChanged(new[] { new KeyValuePair<string, object>(index, value) });
            }
        }

        public void Add(string key, object value)
        {
            if (_inner.ContainsKey(key))
            {
                throw new ArgumentException($"A resource with the key '{key}' is already present in the ResourceDictionary.");
            }

            _inner.Add(key, value);
            RaiseValuesChanged(new[] { new KeyValuePair<string, object>(key, value) });
        }

        /// <summary>
        /// A classed style is stored directly under its prefixed key here, so a second style with
        /// the same Class throws on the duplicate key. Xamarin.Forms instead keeps a list of styles
        /// under that key and appends each one.
        /// </summary>
        public void Add(Style style)
        {
            if (string.IsNullOrEmpty(style.Class))
            {
                Add(style.TargetType.FullName, style);
            }
            else
            {
                Add(Style.StyleClassPrefix + style.Class, style);
            }
        }

        public void Add(ResourceDictionary mergedResourceDictionary)
        {
            MergedDictionaries.Add(mergedResourceDictionary);
        }

        public void Clear()
        {
            _inner.Clear();
        }

        public bool ContainsKey(string key)
        {
            return _inner.ContainsKey(key);
        }

        public bool Remove(string key)
        {
            return _inner.Remove(key);
        }

        public bool TryGetValue(string key, out object value)
        {
            if (key != null && _inner.TryGetValue(key, out value))
            {
                return true;
            }

            foreach (var merged in _merged.Reverse())
            {
                if (merged.TryGetValue(key, out value))
                {
                    return true;
                }
            }

            value = null;
            return false;
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            return _inner.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        void ICollection<KeyValuePair<string, object>>.Add(KeyValuePair<string, object> item)
        {
            Add(item.Key, item.Value);
        }

        bool ICollection<KeyValuePair<string, object>>.Contains(KeyValuePair<string, object> item)
        {
            return ((ICollection<KeyValuePair<string, object>>)_inner).Contains(item);
        }

        void ICollection<KeyValuePair<string, object>>.CopyTo(KeyValuePair<string, object>[] array, int arrayIndex)
        {
            ((ICollection<KeyValuePair<string, object>>)_inner).CopyTo(array, arrayIndex);
        }

        bool ICollection<KeyValuePair<string, object>>.Remove(KeyValuePair<string, object> item)
        {
            return Remove(item.Key);
        }

        private void OnMergedValuesChanged(object sender, ResourcesChangedEventArgs e)
        {
            RaiseValuesChanged(e.Values);
        }

        private void RaiseValuesChanged(IEnumerable<KeyValuePair<string, object>> values)
        {
            ValuesChanged?.Invoke(this, new ResourcesChangedEventArgs(values));
        }
    }

    [ContentProperty(nameof(Value))]
    public sealed class Setter
    {
        public BindableProperty Property { get; set; }

        public object Value { get; set; }

        public string TargetName { get; set; }

        internal void Apply(BindableObject target, bool fromStyle)
        {
            if (Property == null)
            {
                return;
            }

            if (Value is BindingBase binding)
            {
                target.SetBinding(Property, binding.Clone(), fromStyle);
            }
            else if (Value is DynamicResource dynamic && target is Element element)
            {
                element.SetDynamicResource(Property, dynamic.Key, fromStyle);
            }
            else
            {
                var value = Value;
                if (value is string text && Property.ReturnType != typeof(string) && Property.ReturnType != typeof(object))
                {
                    value = TypeConversion.ConvertFromString(text, Property);
                }

                if (fromStyle)
                {
                    target.SetValueFromStyle(Property, value);
                }
                else
                {
                    target.SetValue(Property, value);
                }
            }
        }

        internal void Unapply(BindableObject target)
        {
            if (Property != null)
            {
                target.ClearStyleValue(Property);
            }
        }
    }

    internal sealed class DynamicResource
    {
        public DynamicResource(string key)
        {
            Key = key;
        }

        public string Key { get; }
    }

    [ContentProperty(nameof(Setters))]
    public sealed class Style
    {
        internal const string StyleClassPrefix = "Xamarin.Forms.StyleClass.";

        private readonly Dictionary<BindableObject, List<TriggerBase>> _attachedTriggers = new Dictionary<BindableObject, List<TriggerBase>>();

        public Style(Type targetType)
        {
            TargetType = targetType ?? throw new ArgumentNullException(nameof(targetType));
        }

        public Type TargetType { get; }

        public Style BasedOn { get; set; }

        public string BaseResourceKey { get; set; }

        public bool ApplyToDerivedTypes { get; set; }

        public bool CanCascade { get; set; }

        public string Class { get; set; }

        public IList<Setter> Setters { get; } = new List<Setter>();

        public IList<TriggerBase> Triggers { get; } = new List<TriggerBase>();

        public IList<Behavior> Behaviors { get; } = new List<Behavior>();

        /// <summary>
        /// Only BasedOn, the setters and the triggers are applied here. Behaviors is never attached
        /// and BaseResourceKey is never resolved, unlike in Xamarin.Forms, which attaches each
        /// behavior and uses the resource under BaseResourceKey as the base style when BasedOn is
        /// null.
        /// </summary>
        internal void Apply(BindableObject target)
        {
            BasedOn?.Apply(target);
            foreach (var setter in Setters)
            {
                setter.Apply(target, true);
            }

            var triggers = Triggers.Select(t => t.CloneFor()).ToList();
            _attachedTriggers[target] = triggers;
            foreach (var trigger in triggers)
            {
                trigger.AttachTo(target);
            }
        }

        internal void Unapply(BindableObject target)
        {
            if (_attachedTriggers.TryGetValue(target, out var triggers))
            {
                foreach (var trigger in triggers)
                {
                    trigger.DetachFrom(target);
                }

                _attachedTriggers.Remove(target);
            }

            foreach (var setter in Setters)
            {
                setter.Unapply(target);
            }

            BasedOn?.Unapply(target);
        }
    }

    public abstract class TriggerBase : BindableObject
    {
        private readonly List<BindableObject> _targets = new List<BindableObject>();
        private readonly Dictionary<BindableObject, bool> _active = new Dictionary<BindableObject, bool>();

        protected TriggerBase(Type targetType)
        {
            TargetType = targetType;
        }

        public Type TargetType { get; }

        public IList<Setter> Setters { get; } = new List<Setter>();

        public bool IsSealed { get; private set; }

        internal abstract TriggerBase CloneFor();

        internal abstract bool Evaluate(BindableObject target);

        internal virtual void OnAttached(BindableObject target)
        {
        }

        internal virtual void OnDetached(BindableObject target)
        {
        }

        internal void AttachTo(BindableObject target)
        {
            IsSealed = true;
            _targets.Add(target);
            _active[target] = false;
            OnAttached(target);
            Reevaluate(target);
        }

        internal void DetachFrom(BindableObject target)
        {
            OnDetached(target);
            if (_active.TryGetValue(target, out var active) && active)
            {
                foreach (var setter in Setters)
                {
                    target.ClearValue(setter.Property);
                }
            }

            _active.Remove(target);
            _targets.Remove(target);
        }

        internal void Reevaluate(BindableObject target)
        {
            if (!_active.TryGetValue(target, out var wasActive))
            {
                return;
            }

            var isActive = Evaluate(target);
            if (isActive == wasActive)
            {
                return;
            }

            _active[target] = isActive;
            foreach (var setter in Setters)
            {
                if (isActive)
                {
                    setter.Apply(target, false);
                }
                else
                {
                    target.RemoveBinding(setter.Property);
                    target.ClearValue(setter.Property);
                }
            }
        }

        internal static bool ValueMatches(object actual, object expected, Type type)
        {
            if (expected is string text && type != null && type != typeof(string) && TypeConversion.TryConvertFromString(text, type, out var converted))
            {
                expected = converted;
            }

            // Besides Equals, values whose ToString forms match ignoring case also count as equal
            // here. Xamarin.Forms compares only with Equals, first as given and then after
            // converting the expected value. So "true" matches a Boolean True and "Red" matches
            // "red" here.
            return Equals(actual, expected) || (actual != null && expected != null && string.Equals(actual.ToString(), expected.ToString(), StringComparison.OrdinalIgnoreCase));
        }
    }

    [ContentProperty(nameof(Setters))]
    public sealed class Trigger : TriggerBase
    {
        public Trigger(Type targetType)
            : base(targetType)
        {
        }

        public BindableProperty Property { get; set; }

        public object Value { get; set; }

        internal override TriggerBase CloneFor()
        {
            var clone = new Trigger(TargetType) { Property = Property, Value = Value };
            foreach (var setter in Setters)
            {
                clone.Setters.Add(setter);
            }

            return clone;
        }

        internal override bool Evaluate(BindableObject target)
        {
            return Property != null && ValueMatches(target.GetValue(Property), Value, Property.ReturnType);
        }

        internal override void OnAttached(BindableObject target)
        {
            target.PropertyChanged += OnTargetPropertyChanged;
        }

        internal override void OnDetached(BindableObject target)
        {
            target.PropertyChanged -= OnTargetPropertyChanged;
        }

        private void OnTargetPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (Property != null && e.PropertyName == Property.PropertyName)
            {
                Reevaluate((BindableObject)sender);
            }
        }
    }

    [ContentProperty(nameof(Setters))]
    public sealed class DataTrigger : TriggerBase
    {
        private readonly Dictionary<BindableObject, Watcher> _watchers = new Dictionary<BindableObject, Watcher>();

        public DataTrigger(Type targetType)
            : base(targetType)
        {
        }

        public BindingBase Binding { get; set; }

        public object Value { get; set; }

        internal override TriggerBase CloneFor()
        {
            var clone = new DataTrigger(TargetType) { Binding = Binding, Value = Value };
            foreach (var setter in Setters)
            {
                clone.Setters.Add(setter);
            }

            return clone;
        }

        internal override bool Evaluate(BindableObject target)
        {
            return _watchers.TryGetValue(target, out var watcher) && ValueMatches(watcher.GetValue(Watcher.ValueProperty), Value, watcher.GetValue(Watcher.ValueProperty)?.GetType());
        }

        internal override void OnAttached(BindableObject target)
        {
            var watcher = new Watcher(this, target);
            _watchers[target] = watcher;
            watcher.Start(Binding?.Clone());
        }

        internal override void OnDetached(BindableObject target)
        {
            if (_watchers.TryGetValue(target, out var watcher))
            {
                watcher.UnapplyBindings();
                _watchers.Remove(target);
            }
        }

        private sealed class Watcher : Element
        {
            public static readonly BindableProperty ValueProperty = BindableProperty.Create("Value", typeof(object), typeof(Watcher), null,
                propertyChanged: (b, o, n) => ((Watcher)b).Changed());

            private readonly DataTrigger _trigger;
            private readonly BindableObject _target;
            private bool _started;

            public Watcher(DataTrigger trigger, BindableObject target)
            {
                _trigger = trigger;
                _target = target;
                TemplatedParent = (target as Element)?.TemplatedParent;
            }

            internal override Element BindingParent => _target as Element;

            public void Start(BindingBase binding)
            {
                _target.BindingContextChanged += (s, e) => BindingContext = _target.BindingContext;
                BindingContext = _target.BindingContext;
                if (binding != null)
                {
                    SetBinding(ValueProperty, binding);
                }

                _started = true;
            }

            private void Changed()
            {
                if (_started)
                {
                    _trigger.Reevaluate(_target);
                }
            }
        }
    }

    public abstract class Behavior : BindableObject
    {
        protected Behavior()
            : this(typeof(BindableObject))
        {
        }

        internal Behavior(Type associatedType)
        {
            AssociatedType = associatedType;
        }

        protected Type AssociatedType { get; }

        internal void AttachTo(BindableObject bindable)
        {
            // A null bindable fails this type check and throws InvalidOperationException here,
            // whereas Xamarin.Forms throws ArgumentNullException first.
            if (!AssociatedType.IsInstanceOfType(bindable))
            {
                throw new InvalidOperationException("bindable not an instance of AssociatedType");
            }

            OnAttachedTo(bindable);
        }

        internal void DetachFrom(BindableObject bindable)
        {
            OnDetachingFrom(bindable);
        }

        protected virtual void OnAttachedTo(BindableObject bindable)
        {
        }

        protected virtual void OnDetachingFrom(BindableObject bindable)
        {
        }
    }

    public abstract class Behavior<T> : Behavior
        where T : BindableObject
    {
        protected Behavior()
            : base(typeof(T))
        {
        }

        protected override void OnAttachedTo(BindableObject bindable)
        {
            base.OnAttachedTo(bindable);
            OnAttachedTo((T)bindable);
        }

        protected virtual void OnAttachedTo(T bindable)
        {
        }

        protected override void OnDetachingFrom(BindableObject bindable)
        {
            OnDetachingFrom((T)bindable);
            base.OnDetachingFrom(bindable);
        }

        protected virtual void OnDetachingFrom(T bindable)
        {
        }
    }

    internal sealed class AttachedCollection<T> : ObservableCollection<T>
    {
        private readonly Action<T> _attach;
        private readonly Action<T> _detach;

        public AttachedCollection(Action<T> attach, Action<T> detach)
        {
            _attach = attach;
            _detach = detach;
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            _attach(item);
        }

        protected override void RemoveItem(int index)
        {
            var item = this[index];
            base.RemoveItem(index);
            _detach(item);
        }

        protected override void SetItem(int index, T item)
        {
            var old = this[index];
            base.SetItem(index, item);
            _detach(old);
            _attach(item);
        }

        protected override void ClearItems()
        {
            var items = this.ToList();
            base.ClearItems();
            foreach (var item in items)
            {
                _detach(item);
            }
        }
    }
}
