// Stand-in for Mono.Android's Android.Content.Res.Resources: the app's resources, read from the manifest and Resources/values/*.xml shipped beside the app, ids named by the app's Resource class.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Android.Content.Res
{
    public sealed class Resources : Java.Lang.Object
    {
        private readonly string _root;
        private readonly Lazy<string> _packageName;
        private readonly Lazy<Dictionary<string, int>> _colors;

        private Resources(string root)
        {
            _root = root;
            _packageName = new Lazy<string>(ReadPackageName);
            _colors = new Lazy<Dictionary<string, int>>(ReadColors);
        }

        internal static Resources App { get; } = new Resources(AppContext.BaseDirectory);

        internal string PackageName => _packageName.Value;

        public Graphics.Color GetColor(int id)
        {
            var name = FindColorName(id);
            if (name == null || !_colors.Value.TryGetValue(name, out var argb))
            {
                throw new NotFoundException($"Resource ID #0x{id:x}");
            }

            return new Graphics.Color(argb);
        }

        private string ReadPackageName()
        {
            var manifest = Path.Combine(_root, "Properties", "AndroidManifest.xml");
            return File.Exists(manifest) ? (string)XDocument.Load(manifest).Root?.Attribute("package") : null;
        }

        private Dictionary<string, int> ReadColors()
        {
            // Only the unqualified values folder is read, so folders such as values-night are
            // ignored; Android picks values by device configuration.
            var values = Path.Combine(_root, "Resources", "values");
            if (!Directory.Exists(values))
            {
                return new Dictionary<string, int>();
            }

            return Directory.GetFiles(values, "*.xml")
                .SelectMany(file => XDocument.Load(file).Root.Elements("color"))
                .ToDictionary(e => (string)e.Attribute("name"), e => ParseColor(e.Value.Trim()));
        }

        private static int ParseColor(string hex)
        {
            var argb = uint.Parse(hex.TrimStart('#'), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            // Only a #RRGGBB value gains an opaque alpha; any other length is taken as the raw hex
            // number, so #RGB and #ARGB are not expanded as Android expands them.
            return (int)(hex.Length == 7 ? argb | 0xFF000000 : argb);
        }

        private static string FindColorName(int id)
        {
            var fields = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => !a.IsDynamic && a.GetReferencedAssemblies().Any(r => r.Name == "Mono.Android"))
                .SelectMany(LoadableTypes)
                .Where(t => t.Name == "Color" && t.DeclaringType?.Name == "Resource")
                .SelectMany(t => t.GetFields(BindingFlags.Public | BindingFlags.Static));
            return fields.FirstOrDefault(f => f.FieldType == typeof(int) && (int)f.GetValue(null) == id)?.Name;
        }

        private static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }

        public class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message)
            {
            }
        }
    }
}
