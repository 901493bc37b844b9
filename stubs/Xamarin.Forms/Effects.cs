// Stand-in for Xamarin.Forms' effects: Effect, RoutingEffect (forwards to the exported platform effect), PlatformEffect and the export attributes.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Xamarin.Forms
{
    public abstract class Effect
    {
        private Element _element;

        protected Effect()
        {
        }

        public Element Element
        {
            get => _element;
            internal set
            {
                if (_element is BindableObject oldElement)
                {
                    oldElement.PropertyChanged -= OnElementPropertyChangedHandler;
                }

                _element = value;
                if (_element is BindableObject newElement)
                {
                    newElement.PropertyChanged += OnElementPropertyChangedHandler;
                }

                OnElementChanged();
            }
        }

        public bool IsAttached { get; private set; }

        public string ResolveId { get; internal set; }

        public static Effect Resolve(string name)
        {
            var type = EffectRegistry.Find(name);
            Effect effect = type != null ? (Effect)Activator.CreateInstance(type, true) : new NullEffect();
            effect.ResolveId = name;
            return effect;
        }

        protected abstract void OnAttached();

        protected abstract void OnDetached();

        protected virtual void OnElementPropertyChanged(PropertyChangedEventArgs args)
        {
        }

        internal virtual void OnElementChanged()
        {
        }

        internal virtual void SendAttached()
        {
            if (IsAttached)
            {
                return;
            }

            OnAttached();
            IsAttached = true;
        }

        internal virtual void SendDetached()
        {
            if (!IsAttached)
            {
                return;
            }

            OnDetached();
            IsAttached = false;
        }

        private void OnElementPropertyChangedHandler(object sender, PropertyChangedEventArgs e)
        {
            if (IsAttached)
            {
                OnElementPropertyChanged(e);
            }
        }
    }

    public class RoutingEffect : Effect
    {
        protected RoutingEffect(string effectId)
        {
            Inner = Resolve(effectId);
            ResolveId = effectId;
        }

        internal Effect Inner { get; }

        protected override void OnAttached()
        {
        }

        protected override void OnDetached()
        {
        }

        internal override void OnElementChanged()
        {
            Inner.Element = Element;
        }

        internal override void SendAttached()
        {
            if (IsAttached)
            {
                return;
            }

            base.SendAttached();
            Inner.SendAttached();
        }

        internal override void SendDetached()
        {
            if (!IsAttached)
            {
                return;
            }

            Inner.SendDetached();
            base.SendDetached();
        }
    }

    public abstract class PlatformEffect<TContainer, TControl> : Effect
        where TContainer : class
        where TControl : class
    {
        public TContainer Container { get; protected set; }

        public TControl Control { get; protected set; }
    }

    internal sealed class NullEffect : Effect
    {
        protected override void OnAttached()
        {
        }

        protected override void OnDetached()
        {
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportEffectAttribute : Attribute
    {
        public ExportEffectAttribute(Type effectType, string uniqueName)
        {
            if (uniqueName.Contains("."))
            {
                throw new ArgumentException("uniqueName must not contain a .");
            }

            Type = effectType;
            Id = uniqueName;
        }

        internal string Id { get; }

        internal Type Type { get; }
    }

    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class ResolutionGroupNameAttribute : Attribute
    {
        public ResolutionGroupNameAttribute(string name)
        {
            ShortName = name;
        }

        internal string ShortName { get; }
    }

    internal static class EffectRegistry
    {
        private static readonly Dictionary<string, Type> Effects = new Dictionary<string, Type>();
        private static readonly HashSet<Assembly> Scanned = new HashSet<Assembly>();

        public static Type Find(string id)
        {
            lock (Effects)
            {
                foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !Scanned.Contains(a)).ToList())
                {
                    Scanned.Add(assembly);
                    Scan(assembly);
                }

                return Effects.TryGetValue(id, out var type) ? type : null;
            }
        }

        private static void Scan(Assembly assembly)
        {
            if (assembly.IsDynamic)
            {
                return;
            }

            ExportEffectAttribute[] exports;
            try
            {
                exports = assembly.GetCustomAttributes<ExportEffectAttribute>().ToArray();
            }
            catch (Exception)
            {
                return;
            }

            if (exports.Length == 0)
            {
                return;
            }

            // Effects from an assembly without a ResolutionGroupName attribute are registered
            // under the group "Xamarin" here. Xamarin.Forms keys them by the assembly's full name
            // instead, so in this stub such an effect can resolve under an id where the real
            // registry gives a NullEffect.
            var group = assembly.GetCustomAttribute<ResolutionGroupNameAttribute>()?.ShortName ?? "Xamarin";
            foreach (var export in exports)
            {
                Effects[group + "." + export.Id] = export.Type;
            }
        }
    }
}
