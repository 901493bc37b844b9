// Stand-in for Xamarin.Forms' XAML markup extensions ({Binding}, {StaticResource}, {DynamicResource}, {TemplateBinding}, {RelativeSource}, {x:Static}, {x:Type}, {x:Reference}, {x:Null}, x:Array, OnPlatform/OnIdiom, AppThemeBinding).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Xamarin.Forms.Xaml
{
    [ContentProperty(nameof(Path))]
    public sealed class BindingExtension : IMarkupExtension<BindingBase>
    {
        public string Path { get; set; } = Binding.SelfPath;

        public BindingMode Mode { get; set; } = BindingMode.Default;

        public IValueConverter Converter { get; set; }

        public object ConverterParameter { get; set; }

        public string StringFormat { get; set; }

        public object Source { get; set; }

        public string UpdateSourceEventName { get; set; }

        public object TargetNullValue { get; set; }

        public object FallbackValue { get; set; }

        public BindingBase ProvideValue(IServiceProvider serviceProvider)
        {
            return new Binding(Path, Mode, Converter, ConverterParameter, StringFormat, Source)
            {
                UpdateSourceEventName = UpdateSourceEventName,
                FallbackValue = FallbackValue,
                TargetNullValue = TargetNullValue
            };
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(serviceProvider);
        }
    }

    [ContentProperty(nameof(Path))]
    public sealed class TemplateBindingExtension : IMarkupExtension<BindingBase>
    {
        public string Path { get; set; } = Binding.SelfPath;

        public BindingMode Mode { get; set; } = BindingMode.Default;

        public IValueConverter Converter { get; set; }

        public object ConverterParameter { get; set; }

        public string StringFormat { get; set; }

        public BindingBase ProvideValue(IServiceProvider serviceProvider)
        {
            return new TemplateBinding(Path, Mode, Converter, ConverterParameter, StringFormat);
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(serviceProvider);
        }
    }

    [ContentProperty(nameof(Mode))]
    public sealed class RelativeSourceExtension : IMarkupExtension<RelativeBindingSource>
    {
        private RelativeBindingSourceMode? _mode;

        public RelativeBindingSourceMode Mode
        {
            get => _mode ?? RelativeBindingSourceMode.FindAncestor;
            set => _mode = value;
        }

        public int AncestorLevel { get; set; } = 1;

        public Type AncestorType { get; set; }

        public RelativeBindingSource ProvideValue(IServiceProvider serviceProvider)
        {
            var mode = _mode ?? (AncestorType != null && !typeof(Element).IsAssignableFrom(AncestorType)
                ? RelativeBindingSourceMode.FindAncestorBindingContext
                : RelativeBindingSourceMode.FindAncestor);
            if (mode == RelativeBindingSourceMode.FindAncestor && AncestorType != null && !typeof(Element).IsAssignableFrom(AncestorType))
            {
                mode = RelativeBindingSourceMode.FindAncestorBindingContext;
            }

            switch (mode)
            {
                case RelativeBindingSourceMode.Self:
                    return RelativeBindingSource.Self;
                case RelativeBindingSourceMode.TemplatedParent:
                    return RelativeBindingSource.TemplatedParent;
                default:
                    if (AncestorType == null)
                    {
                        throw new XamlParseException($"RelativeSource {mode} requires an AncestorType", (serviceProvider?.GetService(typeof(IXmlLineInfoProvider)) as IXmlLineInfoProvider)?.XmlLineInfo);
                    }

                    return new RelativeBindingSource(mode, AncestorType, AncestorLevel);
            }
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(serviceProvider);
        }
    }

    [ContentProperty(nameof(Key))]
    public sealed class StaticResourceExtension : IMarkupExtension
    {
        public string Key { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Key == null)
            {
                throw new XamlParseException("you must specify a key in {StaticResource}", LineInfo(serviceProvider));
            }

            // Looks the key up only through an IResourceScope service, an interface declared in
            // this stub alone, and then in Application.Current.Resources. Xamarin.Forms instead
            // walks the parent objects the XAML service provider reports and searches each one's
            // Resources before the application's.
            if (serviceProvider?.GetService(typeof(IResourceScope)) is IResourceScope scope && scope.TryGetResource(Key, out var value))
            {
                return value;
            }

            if (Application.Current != null && Application.Current.Resources.TryGetValue(Key, out value))
            {
                return value;
            }

            throw new XamlParseException($"StaticResource not found for key {Key}", LineInfo(serviceProvider));
        }

        internal static System.Xml.IXmlLineInfo LineInfo(IServiceProvider serviceProvider)
        {
            return (serviceProvider?.GetService(typeof(IXmlLineInfoProvider)) as IXmlLineInfoProvider)?.XmlLineInfo;
        }
    }

    [ContentProperty(nameof(Key))]
    public sealed class DynamicResourceExtension : IMarkupExtension
    {
        public string Key { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Key == null)
            {
                throw new XamlParseException("DynamicResource markup requires a Key", StaticResourceExtension.LineInfo(serviceProvider));
            }

            return new DynamicResource(Key);
        }
    }

    [ContentProperty(nameof(Member))]
    public sealed class StaticExtension : IMarkupExtension
    {
        public string Member { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            var resolver = serviceProvider?.GetService(typeof(IXamlTypeResolver)) as IXamlTypeResolver;
            if (resolver == null || string.IsNullOrEmpty(Member) || !Member.Contains("."))
            {
                throw new XamlParseException("Syntax for x:Static is [Member=][prefix:]typeName.staticMemberName", StaticResourceExtension.LineInfo(serviceProvider));
            }

            var dot = Member.LastIndexOf('.');
            var type = resolver.Resolve(Member.Substring(0, dot), serviceProvider);
            var name = Member.Substring(dot + 1);
            var flags = BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy;
            var property = type.GetProperty(name, flags);
            if (property != null)
            {
                return property.GetValue(null);
            }

            var field = type.GetField(name, flags);
            if (field != null)
            {
                return field.GetValue(null);
            }

            throw new XamlParseException($"No static member found for {Member}", StaticResourceExtension.LineInfo(serviceProvider));
        }
    }

    [ContentProperty(nameof(TypeName))]
    public sealed class TypeExtension : IMarkupExtension<Type>
    {
        public string TypeName { get; set; }

        public Type ProvideValue(IServiceProvider serviceProvider)
        {
            if (string.IsNullOrEmpty(TypeName))
            {
                throw new InvalidOperationException("TypeName isn't set.");
            }

            var resolver = serviceProvider?.GetService(typeof(IXamlTypeResolver)) as IXamlTypeResolver ?? throw new ArgumentException("No IXamlTypeResolver in IServiceProvider");
            return resolver.Resolve(TypeName, serviceProvider);
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(serviceProvider);
        }
    }

    [ContentProperty(nameof(Name))]
    public sealed class ReferenceExtension : IMarkupExtension
    {
        public string Name { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            // Only the IReferenceProvider service is asked, and when it is missing or finds
            // nothing this throws. Xamarin.Forms then goes on to search the name scopes of the
            // parent objects before giving up.
            var provider = serviceProvider?.GetService(typeof(IReferenceProvider)) as IReferenceProvider;
            var value = provider?.FindByName(Name);
            return value ?? throw new XamlParseException($"Can not find the object referenced by `{Name}`", StaticResourceExtension.LineInfo(serviceProvider));
        }
    }

    public sealed class NullExtension : IMarkupExtension
    {
        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return null;
        }
    }

    [ContentProperty(nameof(Items))]
    public sealed class ArrayExtension : IMarkupExtension<Array>
    {
        public IList Items { get; } = new ArrayList();

        public Type Type { get; set; }

        public Array ProvideValue(IServiceProvider serviceProvider)
        {
            if (Type == null)
            {
                throw new InvalidOperationException("Type argument mandatory for x:Array");
            }

            var array = Array.CreateInstance(Type, Items.Count);
            for (var i = 0; i < Items.Count; i++)
            {
                var item = Items[i];
                if (item != null && !Type.IsInstanceOfType(item) && TypeConversion.TryConvert(item, Type, out var converted))
                {
                    item = converted;
                }

                array.SetValue(item, i);
            }

            return array;
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(serviceProvider);
        }
    }

    public sealed class AppThemeBindingExtension : IMarkupExtension<BindingBase>
    {
        public object Default { get; set; }

        public object Light { get; set; }

        public object Dark { get; set; }

        public object Value => Application.Current?.RequestedTheme == OSAppTheme.Dark ? Dark ?? Default : Light ?? Default;

        public BindingBase ProvideValue(IServiceProvider serviceProvider)
        {
            var target = serviceProvider?.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget;
            var property = target?.TargetProperty as BindableProperty ?? (target?.TargetObject as Setter)?.Property;
            return new AppThemeBinding
            {
                Light = ConvertFor(property, Light),
                Dark = ConvertFor(property, Dark),
                Default = ConvertFor(property, Default)
            };
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(serviceProvider);
        }

        private static object ConvertFor(BindableProperty property, object value)
        {
            if (property != null && value is string text && property.ReturnType != typeof(string) && property.ReturnType != typeof(object))
            {
                return TypeConversion.ConvertFromString(text, property);
            }

            return value;
        }
    }

    [ContentProperty(nameof(Default))]
    public sealed class OnPlatformExtension : IMarkupExtension
    {
        public object Default { get; set; }

        public object Android { get; set; }

        public object iOS { get; set; }

        public object UWP { get; set; }

        public object macOS { get; set; }

        public IValueConverter Converter { get; set; }

        public object ConverterParameter { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            // Only Android and iOS are matched here. UWP and macOS are accepted but never chosen,
            // so on those platforms Default is used. Xamarin.Forms picks the value set for the
            // running platform, UWP and macOS included.
            var value = Device.RuntimePlatform == Device.Android ? Android ?? Default : Device.RuntimePlatform == Device.iOS ? iOS ?? Default : Default;
            return OnIdiomExtension.Finish(value, Converter, ConverterParameter, serviceProvider);
        }
    }

    [ContentProperty(nameof(Default))]
    public sealed class OnIdiomExtension : IMarkupExtension
    {
        public object Default { get; set; }

        public object Phone { get; set; }

        public object Tablet { get; set; }

        public object Desktop { get; set; }

        public object TV { get; set; }

        public object Watch { get; set; }

        public IValueConverter Converter { get; set; }

        public object ConverterParameter { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            object value;
            switch (Device.Idiom)
            {
                case TargetIdiom.Phone:
                    value = Phone ?? Default;
                    break;
                case TargetIdiom.Tablet:
                    value = Tablet ?? Default;
                    break;
                case TargetIdiom.Desktop:
                    value = Desktop ?? Default;
                    break;
                case TargetIdiom.TV:
                    value = TV ?? Default;
                    break;
                case TargetIdiom.Watch:
                    value = Watch ?? Default;
                    break;
                default:
                    value = Default;
                    break;
            }

            return Finish(value, Converter, ConverterParameter, serviceProvider);
        }

        internal static object Finish(object value, IValueConverter converter, object parameter, IServiceProvider serviceProvider)
        {
            var target = serviceProvider?.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget;
            var type = (target?.TargetProperty as BindableProperty)?.ReturnType ?? (target?.TargetProperty as PropertyInfo)?.PropertyType;
            if (converter != null)
            {
                return converter.Convert(value, type, parameter, System.Globalization.CultureInfo.CurrentUICulture);
            }

            if (type != null && value is string text && type != typeof(string) && type != typeof(object))
            {
                return TypeConversion.ConvertFromString(text, type, target?.TargetProperty as PropertyInfo);
            }

            return value;
        }
    }

    internal interface IResourceScope
    {
        bool TryGetResource(string key, out object value);
    }
}

namespace Xamarin.Forms
{
    [ContentProperty(nameof(Platforms))]
    public class OnPlatform<T>
    {
        private T _default;
        private bool _hasDefault;

        public T Default
        {
            get => _default;
            set
            {
                _default = value;
                _hasDefault = true;
            }
        }

        public IList<On> Platforms { get; } = new List<On>();

        public static implicit operator T(OnPlatform<T> onPlatform)
        {
            foreach (var on in onPlatform.Platforms)
            {
                if (on.Platform != null && on.Platform.Contains(Device.RuntimePlatform))
                {
                    return ConvertValue(on.Value);
                }
            }

            return onPlatform._hasDefault ? onPlatform._default : default;
        }

        internal static T ConvertValue(object value)
        {
            if (value is T typed)
            {
                return typed;
            }

            return TypeConversion.TryConvert(value, typeof(T), out var converted) ? (T)converted : default;
        }
    }

    [ContentProperty(nameof(Value))]
    public class On
    {
        public IList<string> Platform { get; set; }

        public object Value { get; set; }
    }

    public sealed class OnIdiom<T>
    {
        public T Phone { get; set; }

        public T Tablet { get; set; }

        public T Desktop { get; set; }

        public T TV { get; set; }

        public T Watch { get; set; }

        public T Default { get; set; }

        public static implicit operator T(OnIdiom<T> onIdiom)
        {
            switch (Device.Idiom)
            {
                case TargetIdiom.Phone:
                    return onIdiom.Phone;
                case TargetIdiom.Tablet:
                    return onIdiom.Tablet;
                case TargetIdiom.Desktop:
                    return onIdiom.Desktop;
                case TargetIdiom.TV:
                    return onIdiom.TV;
                case TargetIdiom.Watch:
                    return onIdiom.Watch;
                default:
                    return onIdiom.Default;
            }
        }
    }
}
