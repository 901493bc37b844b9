// Stand-in for Xamarin.Forms' XAML attributes and service interfaces: XamlCompilation, XamlFilePath, XamlResourceId, XmlnsDefinition, ContentProperty, TypeConverter, markup-extension contracts.
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class XmlnsDefinitionAttribute : Attribute
    {
        public XmlnsDefinitionAttribute(string xmlNamespace, string clrNamespace)
        {
            XmlNamespace = xmlNamespace ?? throw new ArgumentNullException(nameof(xmlNamespace));
            ClrNamespace = clrNamespace ?? throw new ArgumentNullException(nameof(clrNamespace));
        }

        public string XmlNamespace { get; }

        public string ClrNamespace { get; }

        public string AssemblyName { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Delegate, AllowMultiple = false)]
    public sealed class TypeConverterAttribute : Attribute
    {
        public TypeConverterAttribute(Type type)
        {
            ConverterTypeName = type.AssemblyQualifiedName;
            ConverterType = type;
        }

        public TypeConverterAttribute(string typeName)
        {
            ConverterTypeName = typeName;
        }

        public string ConverterTypeName { get; }

        internal Type ConverterType { get; }
    }

    public abstract class TypeConverter
    {
        public virtual bool CanConvertFrom(Type sourceType)
        {
            return sourceType == typeof(string);
        }

        public virtual object ConvertFromInvariantString(string value)
        {
            // This stub base method throws NotImplementedException whenever a subclass does not
            // override it. In Xamarin.Forms the base method instead passes the string to
            // ConvertFrom with the invariant culture, and that returns null unless a subclass
            // overrides it.
            throw new NotImplementedException();
        }
    }

    public class FontSizeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            if (TypeConversion.TryParseDouble(value, out var size))
            {
                return size;
            }

            if (Enum.TryParse(value?.Trim(), true, out NamedSize named))
            {
                return Device.GetNamedSize(named, typeof(Label));
            }

            throw new InvalidOperationException($"Cannot convert \"{value}\" into {typeof(double)}");
        }
    }

    public sealed class ImageSourceConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            return value == null ? null : (ImageSource)value;
        }
    }
}

namespace Xamarin.Forms.Xaml
{
    [Flags]
    public enum XamlCompilationOptions
    {
        Skip = 1 << 0,
        Compile = 1 << 1
    }

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class, Inherited = false)]
    public sealed class XamlCompilationAttribute : Attribute
    {
        public XamlCompilationAttribute(XamlCompilationOptions xamlCompilationOptions)
        {
            XamlCompilationOptions = xamlCompilationOptions;
        }

        public XamlCompilationOptions XamlCompilationOptions { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class XamlFilePathAttribute : Attribute
    {
        public XamlFilePathAttribute([CallerFilePath] string filePath = "")
        {
            FilePath = filePath;
        }

        public string FilePath { get; }
    }

    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = true)]
    public sealed class XamlResourceIdAttribute : Attribute
    {
        public XamlResourceIdAttribute(string resourceId, string path, Type type)
        {
            ResourceId = resourceId;
            Path = path;
            Type = type;
        }

        public string ResourceId { get; set; }

        public string Path { get; set; }

        public Type Type { get; set; }
    }

    public class XamlParseException : Exception
    {
        public XamlParseException(string message)
            : base(message)
        {
        }

        public XamlParseException(string message, IXmlLineInfo xmlInfo, Exception innerException = null)
            : base(FormatMessage(message, xmlInfo), innerException)
        {
            XmlInfo = xmlInfo;
            UnformattedMessage = message;
        }

        public IXmlLineInfo XmlInfo { get; }

        public string UnformattedMessage { get; }

        private static string FormatMessage(string message, IXmlLineInfo xmlInfo)
        {
            return xmlInfo == null || !xmlInfo.HasLineInfo() ? message : $"Position {xmlInfo.LineNumber}:{xmlInfo.LinePosition}. {message}";
        }
    }

    public interface IMarkupExtension
    {
        object ProvideValue(IServiceProvider serviceProvider);
    }

    public interface IMarkupExtension<out T> : IMarkupExtension
    {
        new T ProvideValue(IServiceProvider serviceProvider);
    }

    public interface IValueProvider
    {
        object ProvideValue(IServiceProvider serviceProvider);
    }

    public interface IProvideValueTarget
    {
        object TargetObject { get; }

        object TargetProperty { get; }
    }

    public interface IRootObjectProvider
    {
        object RootObject { get; }
    }

    public interface IXamlTypeResolver
    {
        Type Resolve(string qualifiedTypeName, IServiceProvider serviceProvider = null);

        bool TryResolve(string qualifiedTypeName, out Type type);
    }

    public interface IReferenceProvider
    {
        object FindByName(string name);
    }

    public interface IXmlLineInfoProvider
    {
        IXmlLineInfo XmlLineInfo { get; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class AcceptEmptyServiceProviderAttribute : Attribute
    {
    }

    public static class Extensions
    {
        public static TXaml LoadFromXaml<TXaml>(this TXaml view, Type callingType)
        {
            var xaml = XamlResources.GetXaml(callingType);
            XamlLoader.Load(view, xaml, callingType.Assembly);
            return view;
        }

        public static TXaml LoadFromXaml<TXaml>(this TXaml view, string xaml)
        {
            XamlLoader.Load(view, xaml, view?.GetType().Assembly);
            return view;
        }
    }

    internal static class XamlResources
    {
        public static string GetXaml(Type type)
        {
            var assembly = type.Assembly;
            foreach (var attribute in assembly.GetCustomAttributes<XamlResourceIdAttribute>())
            {
                if (attribute.Type == type)
                {
                    using (var stream = assembly.GetManifestResourceStream(attribute.ResourceId))
                    {
                        if (stream == null)
                        {
                            throw new XamlParseException($"No embedded resource \"{attribute.ResourceId}\" found for {type.FullName}");
                        }

                        using (var reader = new System.IO.StreamReader(stream))
                        {
                            return reader.ReadToEnd();
                        }
                    }
                }
            }

            throw new XamlParseException($"No resource found for {type.FullName}");
        }
    }
}
