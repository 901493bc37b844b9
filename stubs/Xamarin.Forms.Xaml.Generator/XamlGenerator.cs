// Stand-in for Xamarin.Forms' XAML build step (XamlG): emits the partial class with InitializeComponent, x:Name fields and the XamlResourceId attribute.
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.Diagnostics;
using Microsoft.CodeAnalysis.Text;

namespace Xamarin.Forms.Xaml.Generator
{
    [Generator(LanguageNames.CSharp)]
    public sealed class XamlGenerator : IIncrementalGenerator
    {
        private const string X2009 = "http://schemas.microsoft.com/winfx/2009/xaml";
        private const string X2006 = "http://schemas.microsoft.com/winfx/2006/xaml";
        private const string FormsUri = "http://xamarin.com/schemas/2014/forms";
        private const string GeneratedCode = "[global::System.CodeDom.Compiler.GeneratedCode(\"Xamarin.Forms.Xaml.Generator\", \"1.0.0\")]";

        private static readonly DiagnosticDescriptor InvalidXaml = new DiagnosticDescriptor(
            "XFG001", "Invalid XAML", "XAML file '{0}' could not be read: {1}", "Xamarin.Forms.Xaml", DiagnosticSeverity.Warning, true);

        private static readonly Dictionary<string, string> XPrimitives = new Dictionary<string, string>
        {
            { "Object", "object" },
            { "String", "string" },
            { "Boolean", "bool" },
            { "Char", "char" },
            { "Byte", "byte" },
            { "Int16", "short" },
            { "Int32", "int" },
            { "Int64", "long" },
            { "Single", "float" },
            { "Double", "double" },
            { "Decimal", "decimal" },
            { "TimeSpan", "global::System.TimeSpan" },
            { "DateTime", "global::System.DateTime" },
            { "Uri", "global::System.Uri" }
        };

        public void Initialize(IncrementalGeneratorInitializationContext context)
        {
            var files = context.AdditionalTextsProvider
                .Where(file => file.Path.EndsWith(".xaml", StringComparison.OrdinalIgnoreCase))
                .Combine(context.AnalyzerConfigOptionsProvider)
                .Select((pair, cancellationToken) =>
                {
                    var options = pair.Right.GetOptions(pair.Left);
                    options.TryGetValue("build_metadata.AdditionalFiles.XamlResourceName", out var resourceName);
                    var text = pair.Left.GetText(cancellationToken)?.ToString();
                    return new XamlFile(pair.Left.Path, string.IsNullOrEmpty(resourceName) ? System.IO.Path.GetFileName(pair.Left.Path) : resourceName, text);
                });

            context.RegisterSourceOutput(files.Collect().Combine(context.CompilationProvider), (spc, pair) => Generate(spc, pair.Left, pair.Right));
        }

        private static void Generate(SourceProductionContext context, ImmutableArray<XamlFile> files, Compilation compilation)
        {
            var index = 0;
            foreach (var file in files.OrderBy(f => f.Path, StringComparer.Ordinal))
            {
                index++;
                if (file.Text == null)
                {
                    continue;
                }

                XDocument document;
                try
                {
                    document = XDocument.Parse(file.Text);
                }
                catch (XmlException e)
                {
                    context.ReportDiagnostic(Diagnostic.Create(InvalidXaml, Location.None, file.Path, e.Message));
                    continue;
                }

                var root = document.Root;
                var classAttribute = root?.Attributes().FirstOrDefault(a => IsX(a.Name.NamespaceName) && a.Name.LocalName == "Class");
                if (classAttribute == null)
                {
                    continue;
                }

                var source = GenerateClass(compilation, root, classAttribute.Value.Trim(), file.ResourceName);
                var className = classAttribute.Value.Trim();
                context.AddSource($"{className.Substring(className.LastIndexOf('.') + 1)}.{index}.xaml.g.cs", SourceText.From(source, Encoding.UTF8));
            }
        }

        private static string GenerateClass(Compilation compilation, XElement root, string fullClassName, string resourceName)
        {
            var dot = fullClassName.LastIndexOf('.');
            var ns = dot < 0 ? null : fullClassName.Substring(0, dot);
            var className = fullClassName.Substring(dot + 1);
            var symbol = compilation.GetTypeByMetadataName(fullClassName);
            var declaresBase = symbol != null && symbol.BaseType != null && symbol.BaseType.SpecialType != SpecialType.System_Object;
            var declaresInitialize = symbol != null && symbol.GetMembers("InitializeComponent").OfType<IMethodSymbol>().Any(m => m.Parameters.Length == 0);
            var baseType = declaresBase ? null : ResolveElementType(compilation, root);

            var builder = new StringBuilder();
            builder.AppendLine("// <auto-generated />");
            builder.AppendLine("#pragma warning disable");
            builder.AppendLine($"[assembly: global::Xamarin.Forms.Xaml.XamlResourceId({Literal(resourceName)}, {Literal(resourceName)}, typeof(global::{fullClassName}))]");
            builder.AppendLine();
            var indent = string.Empty;
            if (ns != null)
            {
                builder.AppendLine($"namespace {ns}");
                builder.AppendLine("{");
                indent = "    ";
            }

            builder.AppendLine($"{indent}partial class {className}{(baseType != null ? " : " + baseType : string.Empty)}");
            builder.AppendLine($"{indent}{{");
            var fields = CollectNamedElements(root)
                .Where(n => symbol == null || !symbol.GetMembers(n.Name).Any())
                .GroupBy(n => n.Name)
                .Select(g => g.First())
                .Select(n => new { n.Name, Type = ResolveElementType(compilation, n.Element) })
                .ToList();
            foreach (var field in fields)
            {
                builder.AppendLine($"{indent}    {GeneratedCode}");
                builder.AppendLine($"{indent}    private {field.Type} {Identifier(field.Name)};");
                builder.AppendLine();
            }

            if (!declaresInitialize)
            {
                builder.AppendLine($"{indent}    {GeneratedCode}");
                builder.AppendLine($"{indent}    private void InitializeComponent()");
                builder.AppendLine($"{indent}    {{");
                builder.AppendLine($"{indent}        global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof({className}));");
                foreach (var field in fields)
                {
                    builder.AppendLine($"{indent}        {Identifier(field.Name)} = global::Xamarin.Forms.NameScopeExtensions.FindByName<{field.Type}>(this, {Literal(field.Name)});");
                }

                builder.AppendLine($"{indent}    }}");
            }

            builder.AppendLine($"{indent}}}");
            if (ns != null)
            {
                builder.AppendLine("}");
            }

            return builder.ToString();
        }

        private static IEnumerable<NamedElement> CollectNamedElements(XElement element)
        {
            var name = element.Attributes().FirstOrDefault(a => IsX(a.Name.NamespaceName) && a.Name.LocalName == "Name");
            if (name != null)
            {
                yield return new NamedElement(name.Value, element);
            }

            foreach (var child in element.Elements())
            {
                if (child.Name.LocalName == "DataTemplate" || child.Name.LocalName == "ControlTemplate")
                {
                    continue;
                }

                if (child.Name.LocalName.Contains(".") || (IsX(child.Name.NamespaceName) && child.Name.LocalName == "Arguments"))
                {
                    foreach (var grandChild in child.Elements())
                    {
                        if (grandChild.Name.LocalName == "DataTemplate" || grandChild.Name.LocalName == "ControlTemplate")
                        {
                            continue;
                        }

                        foreach (var named in CollectNamedElements(grandChild))
                        {
                            yield return named;
                        }
                    }

                    continue;
                }

                foreach (var named in CollectNamedElements(child))
                {
                    yield return named;
                }
            }
        }

        private static string ResolveElementType(Compilation compilation, XElement element)
        {
            var typeArguments = element.Attributes().FirstOrDefault(a => IsX(a.Name.NamespaceName) && a.Name.LocalName == "TypeArguments")?.Value
                .Split(',')
                .Select(t => ResolveTypeName(compilation, element, t.Trim()))
                .ToList() ?? new List<string>();
            return ResolveType(compilation, element.Name.NamespaceName, element.Name.LocalName, typeArguments);
        }

        private static string ResolveTypeName(Compilation compilation, XElement context, string qualifiedName)
        {
            var colon = qualifiedName.IndexOf(':');
            var prefix = colon < 0 ? string.Empty : qualifiedName.Substring(0, colon);
            var name = colon < 0 ? qualifiedName : qualifiedName.Substring(colon + 1);
            var ns = prefix.Length == 0 ? context.GetDefaultNamespace() : context.GetNamespaceOfPrefix(prefix);
            return ResolveType(compilation, ns?.NamespaceName ?? FormsUri, name, new List<string>());
        }

        private static string ResolveType(Compilation compilation, string namespaceUri, string name, IList<string> typeArguments)
        {
            if (IsX(namespaceUri) && XPrimitives.TryGetValue(name, out var primitive))
            {
                return primitive;
            }

            var metadataName = typeArguments.Count > 0 ? name + "`" + typeArguments.Count : name;
            var suffix = typeArguments.Count > 0 ? "<" + string.Join(", ", typeArguments) + ">" : string.Empty;
            if (namespaceUri.StartsWith("clr-namespace:", StringComparison.Ordinal) || namespaceUri.StartsWith("using:", StringComparison.Ordinal))
            {
                var clrNamespace = namespaceUri.Substring(namespaceUri.IndexOf(':') + 1).Split(';')[0].Trim();
                return "global::" + clrNamespace + "." + name + suffix;
            }

            var uri = IsX(namespaceUri) ? X2009 : namespaceUri;
            foreach (var assembly in new[] { compilation.Assembly }.Concat(compilation.SourceModule.ReferencedAssemblySymbols))
            {
                foreach (var attribute in assembly.GetAttributes())
                {
                    if (attribute.AttributeClass?.ToDisplayString() != "Xamarin.Forms.XmlnsDefinitionAttribute" || attribute.ConstructorArguments.Length != 2)
                    {
                        continue;
                    }

                    if (attribute.ConstructorArguments[0].Value as string != uri)
                    {
                        continue;
                    }

                    var clrNamespace = attribute.ConstructorArguments[1].Value as string;
                    var type = assembly.GetTypeByMetadataName(clrNamespace + "." + metadataName);
                    if (type != null)
                    {
                        return "global::" + clrNamespace + "." + name + suffix;
                    }
                }
            }

            return "global::Xamarin.Forms." + name + suffix;
        }

        private static bool IsX(string namespaceUri)
        {
            return namespaceUri == X2009 || namespaceUri == X2006;
        }

        private static string Identifier(string name)
        {
            return SyntaxFacts.GetKeywordKind(name) != SyntaxKind.None || SyntaxFacts.GetContextualKeywordKind(name) == SyntaxKind.VarKeyword ? "@" + name : name;
        }

        private static string Literal(string value)
        {
            return SymbolDisplay.FormatLiteral(value, true);
        }

        private sealed class NamedElement
        {
            public NamedElement(string name, XElement element)
            {
                Name = name;
                Element = element;
            }

            public string Name { get; }

            public XElement Element { get; }
        }

        private sealed class XamlFile : IEquatable<XamlFile>
        {
            public XamlFile(string path, string resourceName, string text)
            {
                Path = path;
                ResourceName = resourceName;
                Text = text;
            }

            public string Path { get; }

            public string ResourceName { get; }

            public string Text { get; }

            public bool Equals(XamlFile other)
            {
                return other != null && Path == other.Path && ResourceName == other.ResourceName && Text == other.Text;
            }

            public override bool Equals(object obj)
            {
                return Equals(obj as XamlFile);
            }

            public override int GetHashCode()
            {
                return (Path ?? string.Empty).GetHashCode() ^ (Text ?? string.Empty).GetHashCode();
            }
        }
    }
}
