// Stand-in for Xamarin.Forms' run-time XAML loader: builds the element tree described by a XAML document onto an existing root object.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Xaml
{
    internal static class XamlNamespaces
    {
        public const string Forms = "http://xamarin.com/schemas/2014/forms";
        public const string X2009 = "http://schemas.microsoft.com/winfx/2009/xaml";
        public const string X2006 = "http://schemas.microsoft.com/winfx/2006/xaml";
        public const string MarkupCompatibility = "http://schemas.openxmlformats.org/markup-compatibility/2006";
        public const string Design = "http://xamarin.com/schemas/2014/forms/design";
        public const string Blend = "http://schemas.microsoft.com/expression/blend/2008";

        public static bool IsX(string uri) => uri == X2009 || uri == X2006;
    }

    internal sealed class XamlTypeResolver
    {
        private static readonly Dictionary<string, Type> XPrimitives = new Dictionary<string, Type>
        {
            { "Object", typeof(object) },
            { "String", typeof(string) },
            { "Boolean", typeof(bool) },
            { "Char", typeof(char) },
            { "Byte", typeof(byte) },
            { "SByte", typeof(sbyte) },
            { "Int16", typeof(short) },
            { "UInt16", typeof(ushort) },
            { "Int32", typeof(int) },
            { "UInt32", typeof(uint) },
            { "Int64", typeof(long) },
            { "UInt64", typeof(ulong) },
            { "Single", typeof(float) },
            { "Double", typeof(double) },
            { "Decimal", typeof(decimal) },
            { "TimeSpan", typeof(TimeSpan) },
            { "DateTime", typeof(DateTime) },
            { "Uri", typeof(Uri) },
            { "Array", typeof(ArrayExtension) },
            { "Null", typeof(NullExtension) },
            { "Static", typeof(StaticExtension) },
            { "Type", typeof(TypeExtension) },
            { "Reference", typeof(ReferenceExtension) }
        };

        private static readonly ConcurrentDictionary<string, Assembly> AssembliesByName = new ConcurrentDictionary<string, Assembly>();
        private readonly Assembly _defaultAssembly;

        public XamlTypeResolver(Assembly defaultAssembly)
        {
            _defaultAssembly = defaultAssembly;
        }

        public Type Resolve(string namespaceUri, string name, IList<Type> typeArguments, bool markupExtension, IXmlLineInfo lineInfo)
        {
            var type = TryResolve(namespaceUri, name, typeArguments, markupExtension);
            return type ?? throw new XamlParseException($"Type {name} not found in xmlns {namespaceUri}", lineInfo);
        }

        public Type TryResolve(string namespaceUri, string name, IList<Type> typeArguments, bool markupExtension)
        {
            var names = markupExtension ? new[] { name + "Extension", name } : new[] { name };
            if (XamlNamespaces.IsX(namespaceUri) && XPrimitives.TryGetValue(name, out var primitive))
            {
                return primitive;
            }

            foreach (var candidate in names)
            {
                var metadataName = typeArguments != null && typeArguments.Count > 0 ? candidate + "`" + typeArguments.Count : candidate;
                var type = FindType(namespaceUri, metadataName);
                if (type != null)
                {
                    return typeArguments != null && typeArguments.Count > 0 ? type.MakeGenericType(typeArguments.ToArray()) : type;
                }
            }

            return null;
        }

        private Type FindType(string namespaceUri, string metadataName)
        {
            if (namespaceUri.StartsWith("clr-namespace:", StringComparison.Ordinal) || namespaceUri.StartsWith("using:", StringComparison.Ordinal))
            {
                ParseClrNamespace(namespaceUri, out var clrNamespace, out var assemblyName);
                var fullName = clrNamespace + "." + metadataName;
                var assembly = assemblyName == null ? _defaultAssembly : LoadAssembly(assemblyName);
                var type = assembly?.GetType(fullName);
                if (type != null)
                {
                    return type;
                }

                return CandidateAssemblies().Select(a => SafeGetType(a, fullName)).FirstOrDefault(t => t != null);
            }

            if (XamlNamespaces.IsX(namespaceUri))
            {
                namespaceUri = XamlNamespaces.X2009;
            }

            foreach (var assembly in CandidateAssemblies())
            {
                foreach (var definition in XmlnsDefinitions(assembly).Where(d => d.XmlNamespace == namespaceUri))
                {
                    var target = definition.AssemblyName != null ? LoadAssembly(definition.AssemblyName) : assembly;
                    var type = target == null ? null : SafeGetType(target, definition.ClrNamespace + "." + metadataName);
                    if (type != null)
                    {
                        return type;
                    }
                }
            }

            return null;
        }

        private static Type SafeGetType(Assembly assembly, string fullName)
        {
            try
            {
                return assembly.GetType(fullName);
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static IEnumerable<XmlnsDefinitionAttribute> XmlnsDefinitions(Assembly assembly)
        {
            try
            {
                return assembly.GetCustomAttributes<XmlnsDefinitionAttribute>().ToList();
            }
            catch (Exception)
            {
                return Enumerable.Empty<XmlnsDefinitionAttribute>();
            }
        }

        private IEnumerable<Assembly> CandidateAssemblies()
        {
            var seen = new HashSet<Assembly>();
            var list = new List<Assembly>();
            void Add(Assembly a)
            {
                if (a != null && !a.IsDynamic && seen.Add(a))
                {
                    list.Add(a);
                }
            }

            Add(_defaultAssembly);
            Add(typeof(XamlTypeResolver).Assembly);
            if (_defaultAssembly != null)
            {
                foreach (var reference in _defaultAssembly.GetReferencedAssemblies())
                {
                    Add(LoadAssembly(reference.FullName));
                }
            }

            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Add(assembly);
            }

            return list;
        }

        private static Assembly LoadAssembly(string name)
        {
            return AssembliesByName.GetOrAdd(name, n =>
            {
                try
                {
                    return Assembly.Load(new AssemblyName(n));
                }
                catch (Exception)
                {
                    var shortName = new AssemblyName(n).Name;
                    return AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == shortName);
                }
            });
        }

        private static void ParseClrNamespace(string uri, out string clrNamespace, out string assemblyName)
        {
            clrNamespace = null;
            assemblyName = null;
            var body = uri.Substring(uri.IndexOf(':') + 1);
            foreach (var part in body.Split(';'))
            {
                var trimmed = part.Trim();
                if (trimmed.StartsWith("assembly=", StringComparison.Ordinal))
                {
                    assemblyName = trimmed.Substring(9);
                }
                else if (clrNamespace == null)
                {
                    clrNamespace = trimmed;
                }
            }
        }
    }

    internal sealed class MarkupNode
    {
        public string TypeName;
        public string Positional;
        public MarkupNode PositionalMarkup;
        public readonly List<KeyValuePair<string, object>> Named = new List<KeyValuePair<string, object>>();

        public static bool IsMarkup(string value)
        {
            return value != null && value.Length > 1 && value[0] == '{' && value[1] != '}';
        }

        public static string Unescape(string value)
        {
            return value != null && value.StartsWith("{}", StringComparison.Ordinal) ? value.Substring(2) : value;
        }

        public static MarkupNode Parse(string text, IXmlLineInfo lineInfo)
        {
            var position = 0;
            var node = ParseNode(text, ref position, lineInfo);
            SkipWhitespace(text, ref position);
            if (position != text.Length)
            {
                throw new XamlParseException($"Unexpected text after markup extension: {text.Substring(position)}", lineInfo);
            }

            return node;
        }

        private static MarkupNode ParseNode(string text, ref int position, IXmlLineInfo lineInfo)
        {
            if (text[position] != '{')
            {
                throw new XamlParseException("Markup extension expected", lineInfo);
            }

            position++;
            SkipWhitespace(text, ref position);
            var start = position;
            while (position < text.Length && !char.IsWhiteSpace(text[position]) && text[position] != '}' && text[position] != ',')
            {
                position++;
            }

            var node = new MarkupNode { TypeName = text.Substring(start, position - start) };
            var first = true;
            while (true)
            {
                SkipWhitespace(text, ref position);
                if (position >= text.Length)
                {
                    throw new XamlParseException("Unterminated markup extension: " + text, lineInfo);
                }

                if (text[position] == '}')
                {
                    position++;
                    return node;
                }

                if (text[position] == ',')
                {
                    position++;
                    SkipWhitespace(text, ref position);
                }

                var nameOrValue = ReadValue(text, ref position, lineInfo, out var markup, out var quoted);
                SkipWhitespace(text, ref position);
                if (markup == null && !quoted && position < text.Length && text[position] == '=')
                {
                    position++;
                    SkipWhitespace(text, ref position);
                    var value = ReadValue(text, ref position, lineInfo, out var valueMarkup, out _);
                    node.Named.Add(new KeyValuePair<string, object>(nameOrValue.Trim(), (object)valueMarkup ?? value));
                }
                else if (first)
                {
                    node.Positional = markup == null ? nameOrValue : null;
                    node.PositionalMarkup = markup;
                }
                else
                {
                    throw new XamlParseException("Only the first argument of a markup extension can be positional: " + text, lineInfo);
                }

                first = false;
            }
        }

        private static string ReadValue(string text, ref int position, IXmlLineInfo lineInfo, out MarkupNode markup, out bool quoted)
        {
            markup = null;
            quoted = false;
            if (position < text.Length && text[position] == '{')
            {
                if (position + 1 < text.Length && text[position + 1] == '}')
                {
                    position += 2;
                    return ReadRaw(text, ref position, false);
                }

                markup = ParseNode(text, ref position, lineInfo);
                return null;
            }

            if (position < text.Length && (text[position] == '\'' || text[position] == '"'))
            {
                quoted = true;
                var quote = text[position++];
                var builder = new StringBuilder();
                while (position < text.Length && text[position] != quote)
                {
                    if (text[position] == '\\' && position + 1 < text.Length)
                    {
                        position++;
                    }

                    builder.Append(text[position++]);
                }

                position++;
                return builder.ToString();
            }

            return ReadRaw(text, ref position, true);
        }

        private static string ReadRaw(string text, ref int position, bool stopAtEquals)
        {
            var builder = new StringBuilder();
            var depth = 0;
            while (position < text.Length)
            {
                var c = text[position];
                if (c == '\\' && position + 1 < text.Length)
                {
                    builder.Append(text[position + 1]);
                    position += 2;
                    continue;
                }

                if (c == '{')
                {
                    depth++;
                }
                else if (c == '}')
                {
                    if (depth == 0)
                    {
                        break;
                    }

                    depth--;
                }
                else if ((c == ',' || (stopAtEquals && c == '=')) && depth == 0)
                {
                    break;
                }

                builder.Append(c);
                position++;
            }

            return builder.ToString().Trim();
        }

        private static void SkipWhitespace(string text, ref int position)
        {
            while (position < text.Length && char.IsWhiteSpace(text[position]))
            {
                position++;
            }
        }
    }

    internal sealed class XamlServiceProvider : IServiceProvider, IProvideValueTarget, IXamlTypeResolver, IReferenceProvider, IRootObjectProvider, IXmlLineInfoProvider, IResourceScope
    {
        private readonly XamlLoadContext _context;
        private readonly XElement _element;

        public XamlServiceProvider(XamlLoadContext context, XElement element, object targetObject, object targetProperty)
        {
            _context = context;
            _element = element;
            TargetObject = targetObject;
            TargetProperty = targetProperty;
        }

        public object TargetObject { get; }

        public object TargetProperty { get; }

        public object RootObject => _context.Root;

        public IXmlLineInfo XmlLineInfo => _element;

        public object GetService(Type serviceType)
        {
            return serviceType.IsInstanceOfType(this) ? this : null;
        }

        public Type Resolve(string qualifiedTypeName, IServiceProvider serviceProvider = null)
        {
            return _context.ResolveTypeName(qualifiedTypeName, _element);
        }

        public bool TryResolve(string qualifiedTypeName, out Type type)
        {
            try
            {
                type = _context.ResolveTypeName(qualifiedTypeName, _element);
                return true;
            }
            catch (XamlParseException)
            {
                type = null;
                return false;
            }
        }

        public object FindByName(string name)
        {
            return _context.FindByName(name);
        }

        public bool TryGetResource(string key, out object value)
        {
            return _context.TryGetResource(key, out value);
        }
    }

    internal sealed class XamlLoadContext
    {
        private readonly List<object> _parents = new List<object>();
        private readonly IReadOnlyList<object> _outerParents;
        private readonly List<INameScope> _scopes;
        private readonly XamlTypeResolver _types;

        public XamlLoadContext(object root, Assembly assembly, IReadOnlyList<object> outerParents, IEnumerable<INameScope> outerScopes, INameScope scope)
        {
            Root = root;
            Assembly = assembly;
            _outerParents = outerParents ?? new object[0];
            _scopes = new List<INameScope> { scope };
            if (outerScopes != null)
            {
                _scopes.AddRange(outerScopes);
            }

            _types = new XamlTypeResolver(assembly);
        }

        public object Root { get; }

        public Assembly Assembly { get; }

        public INameScope Scope => _scopes[0];

        public void Build(XElement element, object instance)
        {
            Populate(element, instance);
        }

        public object FindByName(string name)
        {
            foreach (var scope in _scopes)
            {
                var value = scope.FindByName(name);
                if (value != null)
                {
                    return value;
                }
            }

            return null;
        }

        public bool TryGetResource(string key, out object value)
        {
            foreach (var parent in Enumerable.Reverse(_parents).Concat(Enumerable.Reverse(_outerParents)))
            {
                if (parent is ResourceDictionary dictionary && dictionary.TryGetValue(key, out value))
                {
                    return true;
                }

                if (parent is IResourcesProvider provider && provider.IsResourcesCreated && provider.Resources.TryGetValue(key, out value))
                {
                    return true;
                }
            }

            if (Root is Element element && element.TryFindResource(key, out value))
            {
                return true;
            }

            value = null;
            return Application.Current != null && Application.Current.Resources.TryGetValue(key, out value);
        }

        public Type ResolveTypeName(string qualifiedName, XElement context)
        {
            qualifiedName = qualifiedName.Trim();
            var colon = qualifiedName.IndexOf(':');
            var prefix = colon < 0 ? string.Empty : qualifiedName.Substring(0, colon);
            var name = colon < 0 ? qualifiedName : qualifiedName.Substring(colon + 1);
            var ns = prefix.Length == 0 ? context.GetDefaultNamespace() : context.GetNamespaceOfPrefix(prefix);
            if (ns == null)
            {
                throw new XamlParseException($"Undeclared xmlns prefix '{prefix}'", context);
            }

            return _types.Resolve(ns.NamespaceName, name, null, false, context);
        }

        private Type ResolveElementType(XElement element, bool markupExtension)
        {
            var typeArguments = ParseTypeArguments(element);
            var type = _types.TryResolve(element.Name.NamespaceName, element.Name.LocalName, typeArguments, markupExtension);
            if (type == null && !markupExtension)
            {
                type = _types.TryResolve(element.Name.NamespaceName, element.Name.LocalName, typeArguments, true);
            }

            return type ?? throw new XamlParseException($"Type {element.Name.LocalName} not found in xmlns {element.Name.NamespaceName}", element);
        }

        private IList<Type> ParseTypeArguments(XElement element)
        {
            var attribute = element.Attributes().FirstOrDefault(a => XamlNamespaces.IsX(a.Name.NamespaceName) && a.Name.LocalName == "TypeArguments");
            return attribute == null ? null : attribute.Value.Split(',').Select(t => ResolveTypeName(t, element)).ToList();
        }

        private object CreateValue(XElement element)
        {
            var value = CreateValueCore(element);
            var key = element.Attributes().FirstOrDefault(a => XamlNamespaces.IsX(a.Name.NamespaceName) && a.Name.LocalName == "Key");
            if (key != null)
            {
                RememberKey(value, key.Value);
            }

            return value;
        }

        private object CreateValueCore(XElement element)
        {
            if (XamlNamespaces.IsX(element.Name.NamespaceName) && element.Name.LocalName == "Null")
            {
                return null;
            }

            var type = ResolveElementType(element, false);
            if (typeof(ElementTemplate).IsAssignableFrom(type))
            {
                return CreateTemplate(element, type);
            }

            var hasChildElements = element.Elements().Any(e => !IsIgnorable(e.Name.NamespaceName));
            if (!hasChildElements && (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(TimeSpan)
                || type == typeof(DateTime) || type == typeof(Uri) || type == typeof(Color) || type == typeof(Thickness) || type == typeof(GridLength)
                || type == typeof(CornerRadius) || type == typeof(LayoutOptions)))
            {
                return TypeConversion.ConvertFromString(element.Value, type, null);
            }

            var instance = CreateInstance(element, type, out var consumed);
            Populate(element, instance, consumed);
            return instance;
        }

        private object CreateInstance(XElement element, Type type, out ISet<string> consumedAttributes)
        {
            consumedAttributes = new HashSet<string>();
            var argumentsElement = element.Elements().FirstOrDefault(e => XamlNamespaces.IsX(e.Name.NamespaceName) && e.Name.LocalName == "Arguments");
            var factory = element.Attributes().FirstOrDefault(a => XamlNamespaces.IsX(a.Name.NamespaceName) && a.Name.LocalName == "FactoryMethod");
            var arguments = argumentsElement?.Elements().Select(CreateValue).ToArray() ?? new object[0];
            try
            {
                if (factory != null)
                {
                    // This stub takes the first public static method with the x:FactoryMethod name
                    // and as many parameters as there are x:Arguments, and does not check the
                    // result of each argument conversion. Xamarin.Forms also requires the argument
                    // types to match when it picks the factory method.
                    var method = type.GetMethods(BindingFlags.Public | BindingFlags.Static)
                        .FirstOrDefault(m => m.Name == factory.Value && m.GetParameters().Length == arguments.Length);
                    if (method == null)
                    {
                        throw new XamlParseException($"No static method found for {type.FullName}::{factory.Value}", element);
                    }

                    return method.Invoke(null, ConvertArguments(method.GetParameters(), arguments));
                }

                if (argumentsElement != null)
                {
                    foreach (var ctor in type.GetConstructors().Where(c => c.GetParameters().Length == arguments.Length))
                    {
                        var parameters = ctor.GetParameters();
                        var converted = new object[arguments.Length];
                        var ok = true;
                        for (var i = 0; i < arguments.Length && ok; i++)
                        {
                            ok = TypeConversion.TryConvert(arguments[i], parameters[i].ParameterType, out converted[i]);
                        }

                        if (ok)
                        {
                            return ctor.Invoke(converted);
                        }
                    }

                    throw new XamlParseException($"No constructor found for {type.FullName} with matching x:Arguments", element);
                }

                if (type.IsValueType || type.GetConstructor(Type.EmptyTypes) != null)
                {
                    return Activator.CreateInstance(type);
                }

                // Here a type without a parameterless constructor is built by matching constructor
                // parameters to unprefixed attributes by parameter name, ignoring case, trying the
                // constructor with the most parameters first. Xamarin.Forms only uses constructors
                // whose parameters all carry a ParameterAttribute, and it matches on the names
                // given there.
                foreach (var ctor in type.GetConstructors().OrderByDescending(c => c.GetParameters().Length))
                {
                    var parameters = ctor.GetParameters();
                    var values = new object[parameters.Length];
                    var ok = true;
                    for (var i = 0; i < parameters.Length && ok; i++)
                    {
                        var attribute = element.Attributes().FirstOrDefault(a => a.Name.NamespaceName.Length == 0 && string.Equals(a.Name.LocalName, parameters[i].Name, StringComparison.OrdinalIgnoreCase));
                        if (attribute == null)
                        {
                            ok = false;
                            break;
                        }

                        values[i] = ConvertAttributeValue(element, attribute.Value, parameters[i].ParameterType, null, null, null);
                        consumedAttributes.Add(attribute.Name.LocalName);
                    }

                    if (ok)
                    {
                        return ctor.Invoke(values);
                    }

                    consumedAttributes.Clear();
                }

                throw new XamlParseException($"Can not create an instance of {type.FullName}: no usable constructor", element);
            }
            catch (TargetInvocationException e)
            {
                throw new XamlParseException($"Failed to create {type.FullName}: {e.InnerException?.Message}", element, e.InnerException);
            }
        }

        private static object[] ConvertArguments(ParameterInfo[] parameters, object[] arguments)
        {
            var converted = new object[arguments.Length];
            for (var i = 0; i < arguments.Length; i++)
            {
                TypeConversion.TryConvert(arguments[i], parameters[i].ParameterType, out converted[i]);
            }

            return converted;
        }

        private object CreateTemplate(XElement element, Type type)
        {
            var template = (ElementTemplate)Activator.CreateInstance(type);
            var content = element.Elements().Where(e => !IsIgnorable(e.Name.NamespaceName) && !IsPropertyElement(e)).ToList();
            var capturedParents = _parents.Concat(new object[0]).ToList();
            capturedParents.InsertRange(0, _outerParents);
            var capturedScopes = _scopes.ToList();
            if (content.Count > 1)
            {
                throw new XamlParseException("A DataTemplate can only have one root element", element);
            }

            if (content.Count == 1)
            {
                var contentElement = content[0];
                template.LoadTemplate = () =>
                {
                    var scope = new NameScope();
                    var context = new XamlLoadContext(Root, Assembly, capturedParents.Concat(new object[] { template }).ToList(), capturedScopes, scope);
                    var value = context.CreateValue(contentElement);
                    if (value is BindableObject bindable)
                    {
                        NameScope.SetNameScope(bindable, scope);
                    }

                    return value;
                };
            }

            _parents.Add(template);
            try
            {
                foreach (var attribute in element.Attributes())
                {
                    ApplyAttribute(element, template, attribute);
                }

                foreach (var child in element.Elements().Where(IsPropertyElement))
                {
                    ApplyPropertyElement(template, child);
                }
            }
            finally
            {
                _parents.RemoveAt(_parents.Count - 1);
            }

            return template;
        }

        private void Populate(XElement element, object instance, ISet<string> consumedAttributes = null)
        {
            _parents.Add(instance);
            try
            {
                var name = element.Attributes().FirstOrDefault(a => XamlNamespaces.IsX(a.Name.NamespaceName) && a.Name.LocalName == "Name");
                if (name != null)
                {
                    Scope.RegisterName(name.Value, instance);
                    if (instance is Element named && named.StyleId == null)
                    {
                        named.StyleId = name.Value;
                    }
                }

                var resources = element.Elements().Where(e => IsPropertyElement(e) && e.Name.LocalName.EndsWith(".Resources", StringComparison.Ordinal)).ToList();
                foreach (var resourcesElement in resources)
                {
                    ApplyPropertyElement(instance, resourcesElement);
                }

                foreach (var attribute in element.Attributes())
                {
                    if (consumedAttributes == null || !consumedAttributes.Contains(attribute.Name.LocalName) || attribute.Name.NamespaceName.Length != 0)
                    {
                        ApplyAttribute(element, instance, attribute);
                    }
                }

                var pendingContent = new List<object>();
                var contentText = element.Nodes().OfType<XText>().Select(t => t.Value).Where(t => !string.IsNullOrWhiteSpace(t)).ToList();
                foreach (var child in element.Elements())
                {
                    if (IsIgnorable(child.Name.NamespaceName) || resources.Contains(child) || (XamlNamespaces.IsX(child.Name.NamespaceName) && child.Name.LocalName == "Arguments"))
                    {
                        continue;
                    }

                    if (IsPropertyElement(child))
                    {
                        FlushContent(element, instance, pendingContent);
                        ApplyPropertyElement(instance, child);
                    }
                    else
                    {
                        pendingContent.Add(CreateValue(child));
                        FlushContent(element, instance, pendingContent, true);
                    }
                }

                FlushContent(element, instance, pendingContent);
                if (contentText.Count > 0 && element.Elements().All(IsPropertyElement))
                {
                    var contentProperty = GetContentPropertyName(instance.GetType());
                    if (contentProperty != null)
                    {
                        SetMember(element, instance, null, contentProperty, string.Concat(contentText).Trim());
                    }
                }
            }
            finally
            {
                _parents.RemoveAt(_parents.Count - 1);
            }
        }

        private void FlushContent(XElement element, object instance, List<object> pending, bool incremental = false)
        {
            if (pending.Count == 0)
            {
                return;
            }

            var contentProperty = GetContentPropertyName(instance.GetType());
            if (contentProperty != null)
            {
                var property = FindClrProperty(instance.GetType(), contentProperty);
                var current = property?.GetValue(instance);
                var isCollection = current != null && !(current is string) && (current is IList || current is IDictionary || IsGenericCollection(current.GetType()))
                    && (property.PropertyType != typeof(object));
                if (isCollection && !(pending.Count == 1 && !incremental && property.CanWrite && property.PropertyType.IsInstanceOfType(pending[0]) && !(current is IList)))
                {
                    foreach (var item in pending)
                    {
                        AddToCollection(element, instance, current, item);
                    }

                    pending.Clear();
                    return;
                }

                if (incremental)
                {
                    return;
                }

                SetMember(element, instance, null, contentProperty, pending.Count == 1 ? pending[0] : pending.ToList());
                pending.Clear();
                return;
            }

            if (instance is IList || instance is IDictionary || instance is ResourceDictionary || IsGenericCollection(instance.GetType()))
            {
                foreach (var item in pending)
                {
                    AddToCollection(element, instance, instance, item);
                }

                pending.Clear();
                return;
            }

            throw new XamlParseException($"Can not set the content of {element.Name.LocalName} as it doesn't have a ContentPropertyAttribute", element);
        }

        private void ApplyPropertyElement(object instance, XElement propertyElement)
        {
            var dot = propertyElement.Name.LocalName.IndexOf('.');
            var ownerName = propertyElement.Name.LocalName.Substring(0, dot);
            var propertyName = propertyElement.Name.LocalName.Substring(dot + 1);
            var ownerType = ResolveOwner(propertyElement, propertyElement.Name.NamespaceName, ownerName, instance);
            var children = propertyElement.Elements().Where(e => !IsIgnorable(e.Name.NamespaceName)).ToList();
            if (children.Count == 0)
            {
                var text = propertyElement.Value;
                SetMember(propertyElement, instance, ownerType, propertyName, text);
                return;
            }

            var property = ownerType == null ? FindClrProperty(instance.GetType(), propertyName) : null;
            var bindable = FindBindableProperty(ownerType ?? instance.GetType(), propertyName);
            object current = null;
            if (property != null)
            {
                current = property.GetValue(instance);
            }
            else if (bindable != null && instance is BindableObject bindableObject)
            {
                current = bindableObject.GetValue(bindable);
            }

            var propertyType = bindable?.ReturnType ?? property?.PropertyType;
            var isCollection = current != null && !(current is string)
                && (current is IList || current is IDictionary || current is ResourceDictionary || IsGenericCollection(current.GetType()));
            if (isCollection && children.Count > 1)
            {
                // Each item is added before the next is built, so a later item can use an earlier one as a StaticResource.
                foreach (var child in children)
                {
                    AddToCollection(propertyElement, instance, current, CreateValue(child));
                }

                return;
            }

            var values = children.Select(CreateValue).ToList();
            var first = values[0];
            var canAssign = values.Count == 1 && propertyType != null && (first == null || propertyType.IsInstanceOfType(first))
                && (bindable != null || (property != null && property.CanWrite));
            var replacesCollection = canAssign && (first is IList || first is IDictionary || first is ResourceDictionary || !(current is IList));
            if (isCollection && !replacesCollection)
            {
                foreach (var value in values)
                {
                    AddToCollection(propertyElement, instance, current, value);
                }

                return;
            }

            if (values.Count != 1)
            {
                throw new XamlParseException($"Property {propertyName} can only be set once", propertyElement);
            }

            SetMember(propertyElement, instance, ownerType, propertyName, first);
        }

        private Type ResolveOwner(XElement element, string namespaceUri, string ownerName, object instance)
        {
            var ownerType = _types.TryResolve(namespaceUri, ownerName, null, false);
            if (ownerType == null)
            {
                for (var type = instance.GetType(); type != null; type = type.BaseType)
                {
                    if (type.Name == ownerName || type.Name.StartsWith(ownerName + "`", StringComparison.Ordinal))
                    {
                        return null;
                    }
                }

                throw new XamlParseException($"Type {ownerName} not found in xmlns {namespaceUri}", element);
            }

            return ownerType.IsAssignableFrom(instance.GetType()) ? null : ownerType;
        }

        private void ApplyAttribute(XElement element, object instance, XAttribute attribute)
        {
            var ns = attribute.Name.NamespaceName;
            if (attribute.IsNamespaceDeclaration || XamlNamespaces.IsX(ns) || IsIgnorable(ns))
            {
                return;
            }

            var localName = attribute.Name.LocalName;
            Type ownerType = null;
            var propertyName = localName;
            var dot = localName.IndexOf('.');
            if (dot > 0)
            {
                var ownerNamespace = ns.Length == 0 ? element.GetDefaultNamespace().NamespaceName : ns;
                ownerType = ResolveOwner(element, ownerNamespace, localName.Substring(0, dot), instance);
                propertyName = localName.Substring(dot + 1);
            }

            var raw = attribute.Value;
            if (MarkupNode.IsMarkup(raw))
            {
                var markup = MarkupNode.Parse(raw, attribute);
                var bindable = FindBindableProperty(ownerType ?? instance.GetType(), propertyName);
                var property = ownerType == null ? FindClrProperty(instance.GetType(), propertyName) : null;
                var value = EvaluateMarkup(element, markup, instance, (object)bindable ?? property);
                SetMember(element, instance, ownerType, propertyName, value, true);
                return;
            }

            if (ownerType == null)
            {
                var eventInfo = instance.GetType().GetEvent(propertyName, BindingFlags.Public | BindingFlags.Instance);
                if (eventInfo != null)
                {
                    ConnectEvent(element, instance, eventInfo, raw);
                    return;
                }
            }

            SetMember(element, instance, ownerType, propertyName, MarkupNode.Unescape(raw));
        }

        private void ConnectEvent(XElement element, object instance, EventInfo eventInfo, string handlerName)
        {
            MethodInfo method = null;
            for (var type = Root.GetType(); type != null && method == null; type = type.BaseType)
            {
                method = type.GetMethod(handlerName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly);
            }

            if (method == null)
            {
                throw new XamlParseException($"No method {handlerName} found on type {Root.GetType()}", element);
            }

            var handler = method.IsStatic
                ? Delegate.CreateDelegate(eventInfo.EventHandlerType, method)
                : Delegate.CreateDelegate(eventInfo.EventHandlerType, Root, method);
            eventInfo.AddEventHandler(instance, handler);
        }

        private object EvaluateMarkup(XElement element, MarkupNode markup, object targetObject, object targetProperty)
        {
            var type = ResolveMarkupType(element, markup.TypeName);
            var extension = Activator.CreateInstance(type);
            _parents.Add(extension);
            try
            {
                if (markup.Positional != null || markup.PositionalMarkup != null)
                {
                    var contentProperty = GetContentPropertyName(type) ?? throw new XamlParseException($"{type.Name} does not accept a positional argument", element);
                    var positional = markup.PositionalMarkup != null
                        ? EvaluateMarkup(element, markup.PositionalMarkup, extension, FindClrProperty(type, contentProperty))
                        : MarkupNode.Unescape(markup.Positional);
                    SetMember(element, extension, null, contentProperty, positional, markup.PositionalMarkup != null);
                }

                foreach (var pair in markup.Named)
                {
                    var value = pair.Value is MarkupNode nested
                        ? EvaluateMarkup(element, nested, extension, FindClrProperty(type, pair.Key))
                        : pair.Value;
                    SetMember(element, extension, null, pair.Key, value, pair.Value is MarkupNode);
                }
            }
            finally
            {
                _parents.RemoveAt(_parents.Count - 1);
            }

            var provider = new XamlServiceProvider(this, element, targetObject, targetProperty);
            if (extension is IMarkupExtension markupExtension)
            {
                return markupExtension.ProvideValue(provider);
            }

            throw new XamlParseException($"{type.FullName} is not a markup extension", element);
        }

        private Type ResolveMarkupType(XElement element, string typeName)
        {
            var colon = typeName.IndexOf(':');
            var prefix = colon < 0 ? string.Empty : typeName.Substring(0, colon);
            var name = colon < 0 ? typeName : typeName.Substring(colon + 1);
            var ns = prefix.Length == 0 ? element.GetDefaultNamespace() : element.GetNamespaceOfPrefix(prefix);
            if (ns == null)
            {
                throw new XamlParseException($"Undeclared xmlns prefix '{prefix}'", element);
            }

            return _types.Resolve(ns.NamespaceName, name, null, true, element);
        }

        private object Provide(XElement element, object target, BindableProperty bindable, PropertyInfo property, object value, bool probeOnly)
        {
            if (value is IMarkupExtension extension)
            {
                if (probeOnly)
                {
                    return value;
                }

                return extension.ProvideValue(new XamlServiceProvider(this, element, target, (object)bindable ?? property));
            }

            if (value is IValueProvider provider && !probeOnly)
            {
                return provider.ProvideValue(new XamlServiceProvider(this, element, target, (object)bindable ?? property));
            }

            return value;
        }

        private void SetMember(XElement element, object target, Type ownerType, string propertyName, object value, bool fromMarkup = false)
        {
            var bindable = FindBindableProperty(ownerType ?? target.GetType(), propertyName);
            var property = ownerType == null ? FindClrProperty(target.GetType(), propertyName) : null;
            if (!fromMarkup)
            {
                value = Provide(element, target, bindable, property, value, false);
            }

            if (bindable == null && property == null && ownerType == null)
            {
                var eventInfo = target.GetType().GetEvent(propertyName);
                if (eventInfo != null && value is string handlerName)
                {
                    ConnectEvent(element, target, eventInfo, handlerName);
                    return;
                }

                throw new XamlParseException($"No property, BindableProperty, or event found for \"{propertyName}\" on {target.GetType().Name}", element);
            }

            if (bindable == null && property == null)
            {
                throw new XamlParseException($"No property, BindableProperty, or event found for \"{propertyName}\" on {ownerType.Name}", element);
            }

            var propertyType = property?.PropertyType ?? bindable.ReturnType;
            try
            {
                if (value is BindingBase binding && !typeof(BindingBase).IsAssignableFrom(propertyType) && target is BindableObject bindableTarget && bindable != null)
                {
                    bindableTarget.SetBinding(bindable, binding);
                    return;
                }

                if (value is DynamicResource dynamic && target is Element elementTarget && bindable != null)
                {
                    elementTarget.SetDynamicResource(bindable, dynamic.Key);
                    return;
                }

                if (value is string text && propertyType != typeof(string) && propertyType != typeof(object))
                {
                    value = ConvertAttributeValue(element, text, propertyType, (MemberInfo)property ?? GetAttachedGetter(ownerType, propertyName), target, propertyName);
                }
                else if (value != null && !propertyType.IsInstanceOfType(value))
                {
                    if (TypeConversion.TryConvert(value, propertyType, out var converted))
                    {
                        value = converted;
                    }
                    else if (property != null && !property.CanWrite && property.GetValue(target) is object collection && (collection is IList || IsGenericCollection(collection.GetType())))
                    {
                        AddToCollection(element, target, collection, value);
                        return;
                    }
                    else
                    {
                        throw new XamlParseException($"Cannot assign property \"{propertyName}\": Property does not exist, or is not assignable, or mismatching type between value and property", element);
                    }
                }

                if (bindable != null && target is BindableObject bo && !bindable.IsReadOnly)
                {
                    bo.SetValue(bindable, value);
                }
                else if (property != null && property.CanWrite)
                {
                    property.SetValue(target, value);
                }
                else if (property != null && property.GetValue(target) is object collection && value is IEnumerable items && !(value is string))
                {
                    foreach (var item in items.Cast<object>().ToList())
                    {
                        AddToCollection(element, target, collection, item);
                    }
                }
                else
                {
                    throw new XamlParseException($"Property {propertyName} is read-only", element);
                }
            }
            catch (TargetInvocationException e)
            {
                throw new XamlParseException($"Cannot assign property \"{propertyName}\": {e.InnerException?.Message}", element, e.InnerException);
            }
            catch (Exception e) when (e is ArgumentException || e is InvalidOperationException || e is FormatException || e is OverflowException)
            {
                throw new XamlParseException($"Cannot assign property \"{propertyName}\": {e.Message}", element, e);
            }
        }

        private object ConvertAttributeValue(XElement element, string text, Type targetType, MemberInfo member, object target, string propertyName)
        {
            if (targetType == typeof(Type))
            {
                return ResolveTypeName(text, element);
            }

            if (targetType == typeof(BindableProperty))
            {
                return ResolveBindableProperty(element, text);
            }

            if (targetType == typeof(BindingBase))
            {
                return new Binding(text);
            }

            return TypeConversion.ConvertFromString(text, targetType, member);
        }

        private BindableProperty ResolveBindableProperty(XElement element, string text)
        {
            text = text.Trim();
            var dot = text.LastIndexOf('.');
            Type owner;
            string name;
            if (dot > 0)
            {
                owner = ResolveTypeName(text.Substring(0, dot), element);
                name = text.Substring(dot + 1);
            }
            else
            {
                owner = Enumerable.Reverse(_parents).Select(p => (p as Style)?.TargetType ?? (p as TriggerBase)?.TargetType).FirstOrDefault(t => t != null);
                name = text;
                if (owner == null)
                {
                    throw new XamlParseException($"Can not resolve BindableProperty {text}: no TargetType in scope", element);
                }
            }

            return FindBindableProperty(owner, name) ?? throw new XamlParseException($"No BindableProperty \"{name}\" found on {owner.Name}", element);
        }

        private void AddToCollection(XElement element, object owner, object collection, object value)
        {
            var key = KeyOf(value);
            value = Provide(element, owner, null, null, value, false);
            if (collection is ResourceDictionary dictionary)
            {
                if (key != null)
                {
                    dictionary.Add(key, value);
                }
                else if (value is Style style)
                {
                    dictionary.Add(style);
                }
                else if (value is ResourceDictionary merged)
                {
                    dictionary.MergedDictionaries.Add(merged);
                }
                else
                {
                    throw new XamlParseException("Resources in ResourceDictionary require a x:Key attribute", element);
                }

                return;
            }

            if (collection is IDictionary plainDictionary)
            {
                plainDictionary.Add(key ?? throw new XamlParseException("Items in a dictionary require a x:Key attribute", element), value);
                return;
            }

            var add = collection.GetType().GetMethods().FirstOrDefault(m => m.Name == "Add" && m.GetParameters().Length == 1 && (value == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(value)));
            if (add == null)
            {
                var itemType = collection.GetType().GetMethods().Where(m => m.Name == "Add" && m.GetParameters().Length == 1).Select(m => m.GetParameters()[0].ParameterType).FirstOrDefault();
                if (itemType != null && TypeConversion.TryConvert(value, itemType, out var converted))
                {
                    collection.GetType().GetMethod("Add", new[] { itemType }).Invoke(collection, new[] { converted });
                    return;
                }

                throw new XamlParseException($"Can not add {value?.GetType().Name ?? "null"} to {collection.GetType().Name}", element);
            }

            try
            {
                add.Invoke(collection, new[] { value });
            }
            catch (TargetInvocationException e)
            {
                throw new XamlParseException($"Can not add {value?.GetType().Name} to {collection.GetType().Name}: {e.InnerException?.Message}", element, e.InnerException);
            }
        }

        private readonly Dictionary<object, string> _keys = new Dictionary<object, string>(ReferenceEqualityComparer.Instance);

        private string KeyOf(object value)
        {
            return value != null && _keys.TryGetValue(value, out var key) ? key : null;
        }

        internal void RememberKey(object value, string key)
        {
            if (value != null && key != null)
            {
                _keys[value] = key;
            }
        }

        private static bool IsGenericCollection(Type type)
        {
            return type.GetInterfaces().Any(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(ICollection<>));
        }

        private static bool IsPropertyElement(XElement element)
        {
            return element.Name.LocalName.Contains(".") && !XamlNamespaces.IsX(element.Name.NamespaceName);
        }

        internal static bool IsIgnorable(string namespaceUri)
        {
            return namespaceUri == XamlNamespaces.MarkupCompatibility || namespaceUri == XamlNamespaces.Design || namespaceUri == XamlNamespaces.Blend;
        }

        internal static string GetContentPropertyName(Type type)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var attribute = t.GetCustomAttribute<ContentPropertyAttribute>(false);
                if (attribute != null)
                {
                    return attribute.Name;
                }
            }

            return null;
        }

        internal static PropertyInfo FindClrProperty(Type type, string name)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var property = t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (property != null && property.GetIndexParameters().Length == 0)
                {
                    return property;
                }
            }

            return null;
        }

        internal static BindableProperty FindBindableProperty(Type type, string name)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var field = t.GetField(name + "Property", BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly);
                if (field != null && field.FieldType == typeof(BindableProperty))
                {
                    return (BindableProperty)field.GetValue(null);
                }

                var property = t.GetProperty(name + "Property", BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly);
                if (property != null && property.PropertyType == typeof(BindableProperty))
                {
                    return (BindableProperty)property.GetValue(null);
                }
            }

            return null;
        }

        private static MemberInfo GetAttachedGetter(Type ownerType, string propertyName)
        {
            return ownerType?.GetMethod("Get" + propertyName, BindingFlags.Public | BindingFlags.Static);
        }
    }

    internal static class XamlLoader
    {
        public static void Load(object root, string xaml, Assembly assembly)
        {
            if (root == null)
            {
                throw new ArgumentNullException(nameof(root));
            }

            XDocument document;
            try
            {
                document = XDocument.Parse(xaml, LoadOptions.SetLineInfo);
            }
            catch (XmlException e)
            {
                throw new XamlParseException(e.Message, null, e);
            }

            var scope = root is BindableObject bindable ? NameScope.GetNameScope(bindable) ?? new NameScope() : new NameScope();
            if (root is BindableObject rootBindable)
            {
                NameScope.SetNameScope(rootBindable, scope);
            }

            var context = new XamlLoadContext(root, assembly ?? root.GetType().Assembly, null, null, scope);
            context.Build(document.Root, root);
        }
    }
}
