// Stand-in for Xamarin.Forms' value conversion rules: string to the value types used in XAML, numeric widening, implicit operators and TypeConverter attributes.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Xamarin.Forms
{
    internal static class TypeConversion
    {
        private static readonly Type[] Numeric =
        {
            typeof(byte), typeof(sbyte), typeof(short), typeof(ushort), typeof(int), typeof(uint), typeof(long), typeof(ulong),
            typeof(float), typeof(double), typeof(decimal)
        };

        public static bool TryConvert(object value, Type targetType, out object result)
        {
            result = value;
            if (targetType == null || targetType == typeof(object))
            {
                return true;
            }

            var underlying = Nullable.GetUnderlyingType(targetType);
            if (value == null)
            {
                result = null;
                return !targetType.IsValueType || underlying != null;
            }

            if (underlying != null)
            {
                targetType = underlying;
            }

            if (targetType.IsInstanceOfType(value))
            {
                return true;
            }

            if (value is string text)
            {
                return TryConvertFromString(text, targetType, out result);
            }

            if (targetType == typeof(string))
            {
                result = value.ToString();
                return true;
            }

            if (targetType.IsEnum && (value is int || value is long || value is short || value is byte))
            {
                result = Enum.ToObject(targetType, value);
                return true;
            }

            if (Numeric.Contains(targetType) && (Numeric.Contains(value.GetType()) || value is bool))
            {
                try
                {
                    result = System.Convert.ChangeType(value, targetType, CultureInfo.InvariantCulture);
                    return true;
                }
                catch (OverflowException)
                {
                    return false;
                }
            }

            var implicitOperator = FindImplicitOperator(value.GetType(), targetType);
            if (implicitOperator != null)
            {
                result = implicitOperator.Invoke(null, new[] { value });
                return true;
            }

            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(targetType) && targetType != typeof(bool) && targetType != typeof(char))
            {
                try
                {
                    result = System.Convert.ChangeType(value, targetType, CultureInfo.InvariantCulture);
                    return true;
                }
                catch (Exception e) when (e is InvalidCastException || e is FormatException || e is OverflowException)
                {
                    return false;
                }
            }

            return false;
        }

        public static bool TryConvertFromString(string text, Type targetType, out object result)
        {
            try
            {
                result = ConvertFromString(text, targetType, null);
                return true;
            }
            catch (Exception e) when (e is FormatException || e is InvalidOperationException || e is ArgumentException || e is OverflowException || e is Xaml.XamlParseException)
            {
                result = null;
                return false;
            }
        }

        public static object ConvertFromString(string text, Type targetType, MemberInfo member)
        {
            var converter = FindConverter(member) ?? FindConverter(targetType);
            if (converter != null)
            {
                return converter(text);
            }

            var underlying = Nullable.GetUnderlyingType(targetType);
            if (underlying != null)
            {
                if (string.IsNullOrEmpty(text))
                {
                    return null;
                }

                targetType = underlying;
            }

            if (targetType == typeof(string) || targetType == typeof(object))
            {
                return text;
            }

            var trimmed = text?.Trim() ?? string.Empty;
            if (targetType.IsEnum)
            {
                return ParseEnum(trimmed, targetType);
            }

            if (targetType == typeof(bool))
            {
                return bool.Parse(trimmed);
            }

            if (targetType == typeof(double))
            {
                return double.Parse(trimmed, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture);
            }

            if (targetType == typeof(char))
            {
                return text.Length == 1 ? text[0] : throw new FormatException($"Cannot convert \"{text}\" into char");
            }

            if (Numeric.Contains(targetType))
            {
                return System.Convert.ChangeType(decimal.Parse(trimmed, NumberStyles.Float, CultureInfo.InvariantCulture), targetType, CultureInfo.InvariantCulture);
            }

            if (targetType == typeof(Color))
            {
                return Color.TryParse(trimmed, out var color) ? color : throw new InvalidOperationException($"Cannot convert \"{text}\" into {typeof(Color)}");
            }

            if (targetType == typeof(Thickness))
            {
                var parts = SplitNumbers(trimmed);
                switch (parts.Length)
                {
                    case 1:
                        return new Thickness(parts[0]);
                    case 2:
                        return new Thickness(parts[0], parts[1]);
                    case 4:
                        return new Thickness(parts[0], parts[1], parts[2], parts[3]);
                    default:
                        throw new InvalidOperationException($"Cannot convert \"{text}\" into {typeof(Thickness)}");
                }
            }

            if (targetType == typeof(CornerRadius))
            {
                var parts = SplitNumbers(trimmed);
                switch (parts.Length)
                {
                    case 1:
                        return new CornerRadius(parts[0]);
                    case 4:
                        return new CornerRadius(parts[0], parts[1], parts[2], parts[3]);
                    default:
                        throw new InvalidOperationException($"Cannot convert \"{text}\" into {typeof(CornerRadius)}");
                }
            }

            if (targetType == typeof(Rectangle))
            {
                var parts = SplitNumbers(trimmed);
                return parts.Length == 4 ? new Rectangle(parts[0], parts[1], parts[2], parts[3]) : throw new InvalidOperationException($"Cannot convert \"{text}\" into {typeof(Rectangle)}");
            }

            if (targetType == typeof(Point))
            {
                var parts = SplitNumbers(trimmed);
                return parts.Length == 2 ? new Point(parts[0], parts[1]) : throw new InvalidOperationException($"Cannot convert \"{text}\" into {typeof(Point)}");
            }

            if (targetType == typeof(Size))
            {
                var parts = SplitNumbers(trimmed);
                return parts.Length == 2 ? new Size(parts[0], parts[1]) : throw new InvalidOperationException($"Cannot convert \"{text}\" into {typeof(Size)}");
            }

            if (targetType == typeof(GridLength))
            {
                return GridLength.Parse(trimmed);
            }

            if (targetType == typeof(RowDefinitionCollection))
            {
                return new RowDefinitionCollection(trimmed.Split(',').Select(p => new RowDefinition(GridLength.Parse(p))).ToArray());
            }

            if (targetType == typeof(ColumnDefinitionCollection))
            {
                return new ColumnDefinitionCollection(trimmed.Split(',').Select(p => new ColumnDefinition(GridLength.Parse(p))).ToArray());
            }

            if (targetType == typeof(LayoutOptions))
            {
                // Field names match here without regard to case, whereas Xamarin.Forms'
                // LayoutOptionsConverter matches them exactly, so a value such as "center"
                // converts here but is rejected there.
                var name = trimmed.StartsWith("LayoutOptions.", StringComparison.Ordinal) ? trimmed.Substring(14) : trimmed;
                var field = typeof(LayoutOptions).GetField(name, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
                return field != null ? field.GetValue(null) : throw new InvalidOperationException($"Cannot convert \"{text}\" into {typeof(LayoutOptions)}");
            }

            if (targetType == typeof(Keyboard))
            {
                return Keyboard.TryParse(trimmed, out var keyboard) ? keyboard : throw new InvalidOperationException($"Cannot convert \"{text}\" into {typeof(Keyboard)}");
            }

            if (typeof(ImageSource).IsAssignableFrom(targetType) && targetType.IsAssignableFrom(typeof(FileImageSource)) || targetType == typeof(ImageSource))
            {
                return (ImageSource)trimmed;
            }

            if (targetType == typeof(Font))
            {
                return ParseFont(trimmed);
            }

            if (targetType == typeof(TimeSpan))
            {
                return TimeSpan.Parse(trimmed, CultureInfo.InvariantCulture);
            }

            if (targetType == typeof(DateTime))
            {
                return DateTime.Parse(trimmed, CultureInfo.InvariantCulture);
            }

            if (targetType == typeof(Uri))
            {
                return new Uri(trimmed, UriKind.RelativeOrAbsolute);
            }

            if (targetType == typeof(Guid))
            {
                return Guid.Parse(trimmed);
            }

            if (targetType == typeof(IVisual))
            {
                // Only the public static properties of VisualMarker are looked up here.
                // Xamarin.Forms' VisualTypeConverter also resolves custom IVisual types by name,
                // so such names throw here.
                var property = typeof(VisualMarker).GetProperty(trimmed, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
                return property?.GetValue(null) ?? throw new InvalidOperationException($"Cannot convert \"{text}\" into {typeof(IVisual)}");
            }

            if (targetType == typeof(IItemsLayout))
            {
                // Only the two list forms are accepted. Xamarin.Forms' ItemsLayoutTypeConverter
                // also takes "VerticalGrid" and "HorizontalGrid" with an optional span, such as
                // "VerticalGrid, 2", which throw InvalidOperationException here.
                switch (trimmed)
                {
                    case "VerticalList":
                        return new LinearItemsLayout(ItemsLayoutOrientation.Vertical);
                    case "HorizontalList":
                        return new LinearItemsLayout(ItemsLayoutOrientation.Horizontal);
                    default:
                        throw new InvalidOperationException($"Cannot convert \"{text}\" into {typeof(IItemsLayout)}");
                }
            }

            if (targetType == typeof(IList<string>) || targetType == typeof(IEnumerable<string>))
            {
                return text.Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).ToList();
            }

            if (targetType == typeof(FormattedString))
            {
                return (FormattedString)text;
            }

            var implicitOperator = FindImplicitOperator(typeof(string), targetType);
            if (implicitOperator != null)
            {
                return implicitOperator.Invoke(null, new object[] { text });
            }

            var parse = targetType.GetMethod("Parse", BindingFlags.Public | BindingFlags.Static, null, new[] { typeof(string) }, null);
            if (parse != null && parse.ReturnType == targetType)
            {
                return parse.Invoke(null, new object[] { trimmed });
            }

            throw new InvalidOperationException($"Cannot convert \"{text}\" into {targetType}");
        }

        public static object ConvertFromString(string text, BindableProperty property)
        {
            var member = property.DeclaringType?.GetProperty(property.PropertyName, BindingFlags.Public | BindingFlags.Instance)
                ?? (MemberInfo)property.DeclaringType?.GetMethod("Get" + property.PropertyName, BindingFlags.Public | BindingFlags.Static);
            return ConvertFromString(text, property.ReturnType, member);
        }

        public static bool TryParseDouble(string value, out double result)
        {
            return double.TryParse(value?.Trim(), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out result);
        }

        private static object ParseEnum(string text, Type enumType)
        {
            var name = text.StartsWith(enumType.Name + ".", StringComparison.Ordinal) ? text.Substring(enumType.Name.Length + 1) : text;
            if (enumType.GetCustomAttribute<FlagsAttribute>() != null && name.Contains(","))
            {
                long combined = 0;
                foreach (var part in name.Split(','))
                {
                    combined |= System.Convert.ToInt64(Enum.Parse(enumType, part.Trim(), true), CultureInfo.InvariantCulture);
                }

                return Enum.ToObject(enumType, combined);
            }

            return Enum.Parse(enumType, name, true);
        }

        private static Font ParseFont(string text)
        {
            var attributes = FontAttributes.None;
            var size = -1d;
            NamedSize? named = null;
            string family = null;
            foreach (var part in text.Split(',').Select(p => p.Trim()).Where(p => p.Length > 0))
            {
                if (TryParseDouble(part, out var number))
                {
                    size = number;
                }
                else if (Enum.TryParse(part, true, out FontAttributes attribute))
                {
                    attributes |= attribute;
                }
                else if (Enum.TryParse(part, true, out NamedSize namedSize))
                {
                    named = namedSize;
                }
                else
                {
                    family = part;
                }
            }

            return named.HasValue ? Font.SystemFontOfSize(named.Value, attributes) : family != null ? Font.OfSize(family, size).WithAttributes(attributes) : Font.SystemFontOfSize(size, attributes);
        }

        private static double[] SplitNumbers(string text)
        {
            return text.Split(',').Select(p => double.Parse(p.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture)).ToArray();
        }

        private static Func<string, object> FindConverter(MemberInfo member)
        {
            if (member == null)
            {
                return null;
            }

            var formsAttribute = member.GetCustomAttribute<TypeConverterAttribute>(!(member is Type));
            if (formsAttribute != null)
            {
                var converterType = formsAttribute.ConverterType ?? Type.GetType(formsAttribute.ConverterTypeName);
                if (converterType != null && typeof(TypeConverter).IsAssignableFrom(converterType))
                {
                    var converter = (TypeConverter)Activator.CreateInstance(converterType);
                    return converter.ConvertFromInvariantString;
                }
            }

            var componentAttribute = member.GetCustomAttribute<System.ComponentModel.TypeConverterAttribute>(!(member is Type));
            if (componentAttribute != null && !(member is Type type && (type.IsPrimitive || type == typeof(string) || type.IsEnum || type.Namespace == "System")))
            {
                var converterType = Type.GetType(componentAttribute.ConverterTypeName);
                if (converterType != null)
                {
                    var converter = (System.ComponentModel.TypeConverter)Activator.CreateInstance(converterType);
                    return text => converter.ConvertFromInvariantString(text);
                }
            }

            return null;
        }

        private static MethodInfo FindImplicitOperator(Type from, Type to)
        {
            return from.GetMethods(BindingFlags.Public | BindingFlags.Static)
                       .Concat(to.GetMethods(BindingFlags.Public | BindingFlags.Static))
                       .FirstOrDefault(m => m.Name == "op_Implicit" && m.ReturnType == to && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsAssignableFrom(from));
        }
    }
}
