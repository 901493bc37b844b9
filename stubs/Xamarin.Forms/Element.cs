// Stand-in for Xamarin.Forms' Element: the logical tree (parent, children, binding-context inheritance, effects, resources, name scopes).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public interface IResourcesProvider
    {
        bool IsResourcesCreated { get; }

        ResourceDictionary Resources { get; set; }
    }

    public interface IElementController
    {
        event EventHandler PlatformSet;

        IReadOnlyList<Element> LogicalChildren { get; }

        void SetValueFromRenderer(BindableProperty property, object value);
    }

    public class ElementEventArgs : EventArgs
    {
        public ElementEventArgs(Element element)
        {
            Element = element ?? throw new ArgumentNullException(nameof(element));
        }

        public Element Element { get; }
    }

    public abstract class Element : BindableObject, IElementController
    {
        public static readonly BindableProperty AutomationIdProperty = BindableProperty.Create(nameof(AutomationId), typeof(string), typeof(Element), null);

        public static readonly BindableProperty ClassIdProperty = BindableProperty.Create(nameof(ClassId), typeof(string), typeof(Element), null);

        private readonly List<Element> _logicalChildren = new List<Element>();
        private readonly ObservableCollection<Effect> _effects = new ObservableCollection<Effect>();
        private Element _parent;
        private string _styleId;
        private bool _platformAttached;

        protected Element()
        {
            _effects.CollectionChanged += OnEffectsChanged;
        }

        public event EventHandler<ElementEventArgs> ChildAdded;

        public event EventHandler<ElementEventArgs> ChildRemoved;

        public event EventHandler<ElementEventArgs> DescendantAdded;

        public event EventHandler<ElementEventArgs> DescendantRemoved;

        public event EventHandler PlatformSet;

        public string AutomationId
        {
            get => (string)GetValue(AutomationIdProperty);
            set => SetValue(AutomationIdProperty, value);
        }

        public string ClassId
        {
            get => (string)GetValue(ClassIdProperty);
            set => SetValue(ClassIdProperty, value);
        }

        public string StyleId
        {
            get => _styleId;
            set
            {
                if (_styleId == value)
                {
                    return;
                }

                OnPropertyChanging();
                _styleId = value;
                OnPropertyChanged();
            }
        }

        public Guid Id { get; } = Guid.NewGuid();

        public IList<Effect> Effects => _effects;

        public Element Parent
        {
            get => _parent;
            set
            {
                if (_parent == value)
                {
                    return;
                }

                OnPropertyChanging();
                _parent = value;
                if (value != null)
                {
                    SetInheritedBindingContext(this, value.BindingContext);
                }
                else
                {
                    SetInheritedBindingContext(this, null);
                }

                foreach (var element in this.SelfAndDescendants())
                {
                    element.RefreshResources();
                    element.ApplyBindingsCore(true);
                }

                if (value != null && value.IsPlatformAttached && !(this is Page))
                {
                    AttachPlatform();
                }
                else if ((value == null || !value.IsPlatformAttached) && IsPlatformAttached)
                {
                    DetachPlatform();
                }

                OnParentSet();
                OnPropertyChanged();
            }
        }

        public Element RealParent => _parent;

        public ReadOnlyCollection<Element> LogicalChildren => new ReadOnlyCollection<Element>(LogicalChildrenInternal.ToList());

        IReadOnlyList<Element> IElementController.LogicalChildren => LogicalChildren;

        internal virtual IEnumerable<Element> LogicalChildrenInternal => _logicalChildren;

        internal virtual IEnumerable<Element> TreeChildren => LogicalChildrenInternal;

        internal virtual Element BindingParent => Parent;

        internal Element TemplatedParent { get; set; }

        internal bool IsPlatformAttached => _platformAttached;

        public object FindByName(string name)
        {
            for (var element = this; element != null; element = element.Parent)
            {
                var scope = NameScope.GetNameScope(element);
                if (scope != null)
                {
                    return scope.FindByName(name);
                }
            }

            return null;
        }

        public void SetValueFromRenderer(BindableProperty property, object value)
        {
            SetValueFromPlatform(property, value);
        }

        public void SetDynamicResource(BindableProperty property, string key)
        {
            SetDynamicResource(property, key, false);
        }

        public IEnumerable<Element> Descendants()
        {
            foreach (var child in TreeChildren.ToList())
            {
                yield return child;
                foreach (var descendant in child.Descendants())
                {
                    yield return descendant;
                }
            }
        }

        internal IEnumerable<Element> SelfAndDescendants()
        {
            yield return this;
            foreach (var descendant in Descendants())
            {
                yield return descendant;
            }
        }

        internal void SetDynamicResource(BindableProperty property, string key, bool fromStyle)
        {
            SetDynamicResourceKey(property, key, fromStyle);
            if (TryFindResource(key, out var value))
            {
                SetDynamicValue(property, value, fromStyle);
            }
        }

        internal bool TryFindResource(string key, out object value)
        {
            // Only each element's own Resources and then Application.Current's are searched.
            // Unlike this stub, Xamarin.Forms also checks an Application's built-in system
            // resources during the walk up the parents.
            for (var element = this; element != null; element = element.Parent)
            {
                if (element is IResourcesProvider provider && provider.IsResourcesCreated && provider.Resources.TryGetValue(key, out value))
                {
                    return true;
                }
            }

            var application = Application.Current;
            if (application != null && ((IResourcesProvider)application).IsResourcesCreated && application.Resources.TryGetValue(key, out value))
            {
                return true;
            }

            value = null;
            return false;
        }

        internal virtual void RefreshResources()
        {
            foreach (var pair in DynamicResourceKeys)
            {
                if (TryFindResource(pair.Value, out var value))
                {
                    SetDynamicValue(pair.Key, value, IsSetFromStyle(pair.Key));
                }
            }
        }

        internal void OnResourcesChanged()
        {
            foreach (var element in SelfAndDescendants().ToList())
            {
                element.RefreshResources();
            }
        }

        protected void AddLogicalChild(Element element)
        {
            if (element == null || _logicalChildren.Contains(element))
            {
                return;
            }

            _logicalChildren.Add(element);
            OnChildAdded(element);
        }

        protected void RemoveLogicalChild(Element element)
        {
            var index = _logicalChildren.IndexOf(element);
            if (index < 0)
            {
                return;
            }

            _logicalChildren.RemoveAt(index);
            OnChildRemoved(element, index);
        }

        internal void AddChildInternal(Element element)
        {
            AddLogicalChild(element);
        }

        internal void RemoveChildInternal(Element element)
        {
            RemoveLogicalChild(element);
        }

        internal void InsertChildInternal(int index, Element element)
        {
            if (element == null || _logicalChildren.Contains(element))
            {
                return;
            }

            _logicalChildren.Insert(Math.Min(index, _logicalChildren.Count), element);
            OnChildAdded(element);
        }

        protected virtual void OnChildAdded(Element child)
        {
            child.Parent = this;
            ChildAdded?.Invoke(this, new ElementEventArgs(child));
            OnDescendantAdded(child);
            foreach (var element in child.Descendants())
            {
                OnDescendantAdded(element);
            }
        }

        protected virtual void OnChildRemoved(Element child, int oldLogicalIndex)
        {
            if (child.Parent == this)
            {
                child.Parent = null;
            }

            ChildRemoved?.Invoke(this, new ElementEventArgs(child));
            OnDescendantRemoved(child);
            foreach (var element in child.Descendants())
            {
                OnDescendantRemoved(element);
            }
        }

        protected virtual void OnParentSet()
        {
        }

        protected override void OnBindingContextChanged()
        {
            foreach (var child in TreeChildren.ToList())
            {
                SetChildInheritedBindingContext(child, BindingContext);
            }

            base.OnBindingContextChanged();
        }

        protected virtual void SetChildInheritedBindingContext(Element child, object context)
        {
            SetInheritedBindingContext(child, context);
        }

        internal void AttachPlatform()
        {
            if (!_platformAttached)
            {
                _platformAttached = true;
                // Here PlatformSet fires when AttachPlatform first sets the flag, once per
                // element, each with itself as the sender. Xamarin.Forms raises it from its
                // internal Platform setter and then raises it on every descendant with the element
                // whose platform was set as the sender.
                PlatformSet?.Invoke(this, EventArgs.Empty);
                foreach (var effect in _effects.ToList())
                {
                    effect.SendAttached();
                }
            }

            foreach (var child in TreeChildren.ToList())
            {
                if (!(child is Page))
                {
                    child.AttachPlatform();
                }
            }
        }

        internal void DetachPlatform()
        {
            foreach (var child in TreeChildren.ToList())
            {
                child.DetachPlatform();
            }

            if (_platformAttached)
            {
                _platformAttached = false;
                foreach (var effect in _effects.ToList())
                {
                    effect.SendDetached();
                }
            }
        }

        private void SetDynamicValue(BindableProperty property, object value, bool fromStyle)
        {
            if (fromStyle)
            {
                SetValueFromStyle(property, value);
            }
            else
            {
                SetValueFromDynamicResource(property, value);
            }
        }

        private void OnDescendantAdded(Element child)
        {
            DescendantAdded?.Invoke(this, new ElementEventArgs(child));
            Parent?.OnDescendantAdded(child);
        }

        private void OnDescendantRemoved(Element child)
        {
            DescendantRemoved?.Invoke(this, new ElementEventArgs(child));
            Parent?.OnDescendantRemoved(child);
        }

        private void OnEffectsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (Effect effect in e.OldItems)
                {
                    effect.SendDetached();
                    effect.Element = null;
                }
            }

            if (e.NewItems != null)
            {
                foreach (Effect effect in e.NewItems)
                {
                    effect.Element = this;
                    if (_platformAttached)
                    {
                        // In this stub an effect is attached as soon as it is added to an element
                        // that is already attached to a platform. In Xamarin.Forms, effects are
                        // attached only once a renderer registers as the element's effect control
                        // provider.
                        effect.SendAttached();
                    }
                }
            }
        }
    }

    public static class NameScopeExtensions
    {
        public static T FindByName<T>(this Element element, string name)
        {
            var found = element.FindByName(name);
            // A name that is found but has the wrong type gives default(T) in this stub.
            // Xamarin.Forms casts directly and throws InvalidCastException unless a XAML exception
            // handler is installed.
            return found is T typed ? typed : default;
        }
    }
}

namespace Xamarin.Forms.Internals
{
    public interface INameScope
    {
        object FindByName(string name);

        void RegisterName(string name, object scopedElement);

        void UnregisterName(string name);
    }

    public class NameScope : INameScope
    {
        public static readonly BindableProperty NameScopeProperty = BindableProperty.CreateAttached("NameScope", typeof(INameScope), typeof(NameScope), null);

        private readonly Dictionary<string, object> _names = new Dictionary<string, object>();

        public static INameScope GetNameScope(BindableObject bindable)
        {
            return (INameScope)bindable.GetValue(NameScopeProperty);
        }

        public static void SetNameScope(BindableObject bindable, INameScope value)
        {
            if (bindable.GetValue(NameScopeProperty) == null)
            {
                bindable.SetValue(NameScopeProperty, value);
            }
        }

        public object FindByName(string name)
        {
            return _names.TryGetValue(name, out var element) ? element : null;
        }

        public void RegisterName(string name, object scopedElement)
        {
            if (_names.ContainsKey(name))
            {
                throw new ArgumentException($"An element with the name \"{name}\" already exists in this NameScope", nameof(name));
            }

            _names[name] = scopedElement;
        }

        public void UnregisterName(string name)
        {
            _names.Remove(name);
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute
    {
        public PreserveAttribute()
        {
        }

        public PreserveAttribute(bool allMembers, bool conditional)
        {
            AllMembers = allMembers;
            Conditional = conditional;
        }

        public bool AllMembers;

        public bool Conditional;
    }
}
