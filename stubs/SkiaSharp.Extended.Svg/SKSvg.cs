// Stand-in for SkiaSharp.Extended.Svg's SKSvg: reads an SVG's basic shapes (path, rect, circle, ellipse, line, polyline, polygon, g) into an SKPicture.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;

namespace SkiaSharp.Extended.Svg
{
    public class SKSvg
    {
        private static readonly string[] InheritedStyles = { "fill", "stroke", "stroke-width", "fill-opacity", "stroke-opacity", "fill-rule", "stroke-linecap", "stroke-linejoin" };

        private static readonly Dictionary<string, SKColor> NamedColors = typeof(SKColors)
            .GetFields(BindingFlags.Public | BindingFlags.Static)
            .Where(x => x.FieldType == typeof(SKColor))
            .ToDictionary(x => x.Name, x => (SKColor)x.GetValue(null), StringComparer.OrdinalIgnoreCase);

        public SKPicture Picture { get; private set; }

        public SKSize CanvasSize { get; private set; }

        public SKPicture Load(XmlReader reader)
        {
            var root = XDocument.Load(reader).Root ?? throw new InvalidOperationException("The SVG document is empty.");
            var viewBox = ParseNumbers(Attribute(root, "viewBox"));
            var width = ParseLength(Attribute(root, "width")) ?? (viewBox.Length == 4 ? viewBox[2] : 300);
            var height = ParseLength(Attribute(root, "height")) ?? (viewBox.Length == 4 ? viewBox[3] : 150);
            CanvasSize = new SKSize(width, height);

            using var recorder = new SKPictureRecorder();
            var canvas = recorder.BeginRecording(SKRect.Create(CanvasSize));
            if (viewBox.Length == 4 && viewBox[2] > 0 && viewBox[3] > 0)
            {
                var scale = Math.Min(width / viewBox[2], height / viewBox[3]);
                canvas.Translate((width - viewBox[2] * scale) / 2, (height - viewBox[3] * scale) / 2);
                canvas.Scale(scale);
                canvas.Translate(-viewBox[0], -viewBox[1]);
            }

            DrawChildren(canvas, root, new Dictionary<string, string> { ["fill"] = "black", ["stroke"] = "none" }, 1f);
            Picture = recorder.EndRecording();
            return Picture;
        }

        private static void DrawChildren(SKCanvas canvas, XElement parent, Dictionary<string, string> inherited, float opacity)
        {
            foreach (var element in parent.Elements())
            {
                var style = ReadStyle(element, inherited);
                if (style.TryGetValue("display", out var display) && display == "none")
                {
                    continue;
                }

                var elementOpacity = opacity * ParseFloat(style.GetValueOrDefault("opacity"), 1f);
                canvas.Save();
                canvas.Concat(ParseTransform(Attribute(element, "transform")));
                switch (element.Name.LocalName)
                {
                    case "g":
                    case "svg":
                        DrawChildren(canvas, element, style, elementOpacity);
                        break;
                    default:
                        // Elements other than g, svg and the basic shapes, such as text, image and
                        // use, draw nothing here, and clip paths are not applied; the library's
                        // SKSvg renders text, images and use references and applies clip paths.
                        using (var path = ToPath(element))
                        {
                            if (path != null)
                            {
                                DrawShape(canvas, path, style, elementOpacity);
                            }
                        }

                        break;
                }

                canvas.Restore();
            }
        }

        private static SKPath ToPath(XElement element)
        {
            float Number(string name) => ParseLength(Attribute(element, name)) ?? 0;
            var path = new SKPath();
            switch (element.Name.LocalName)
            {
                case "path":
                    path.Dispose();
                    return SKPath.ParseSvgPathData(Attribute(element, "d") ?? string.Empty);
                case "rect":
                    var rect = SKRect.Create(Number("x"), Number("y"), Number("width"), Number("height"));
                    var rx = ParseLength(Attribute(element, "rx")) ?? ParseLength(Attribute(element, "ry")) ?? 0;
                    var ry = ParseLength(Attribute(element, "ry")) ?? rx;
                    if (rx > 0 || ry > 0)
                    {
                        path.AddRoundRect(rect, rx, ry);
                    }
                    else
                    {
                        path.AddRect(rect);
                    }

                    return path;
                case "circle":
                    path.AddCircle(Number("cx"), Number("cy"), Number("r"));
                    return path;
                case "ellipse":
                    path.AddOval(new SKRect(Number("cx") - Number("rx"), Number("cy") - Number("ry"), Number("cx") + Number("rx"), Number("cy") + Number("ry")));
                    return path;
                case "line":
                    path.MoveTo(Number("x1"), Number("y1"));
                    path.LineTo(Number("x2"), Number("y2"));
                    return path;
                case "polyline":
                case "polygon":
                    var numbers = ParseNumbers(Attribute(element, "points"));
                    var points = Enumerable.Range(0, numbers.Length / 2).Select(i => new SKPoint(numbers[2 * i], numbers[2 * i + 1])).ToArray();
                    path.AddPoly(points, element.Name.LocalName == "polygon");
                    return path;
                default:
                    path.Dispose();
                    return null;
            }
        }

        private static void DrawShape(SKCanvas canvas, SKPath path, Dictionary<string, string> style, float opacity)
        {
            path.FillType = style.GetValueOrDefault("fill-rule") == "evenodd" ? SKPathFillType.EvenOdd : SKPathFillType.Winding;
            // A fill or stroke given as url(#...) does not parse as a colour, so gradient paints
            // draw nothing here; the library resolves such gradient references.
            if (TryParseColor(style.GetValueOrDefault("fill"), out var fill))
            {
                using var paint = new SKPaint { IsAntialias = true, Style = SKPaintStyle.Fill };
                paint.Color = WithOpacity(fill, opacity * ParseFloat(style.GetValueOrDefault("fill-opacity"), 1f));
                canvas.DrawPath(path, paint);
            }

            if (TryParseColor(style.GetValueOrDefault("stroke"), out var stroke))
            {
                using var paint = new SKPaint { IsAntialias = true, Style = SKPaintStyle.Stroke };
                paint.Color = WithOpacity(stroke, opacity * ParseFloat(style.GetValueOrDefault("stroke-opacity"), 1f));
                paint.StrokeWidth = ParseLength(style.GetValueOrDefault("stroke-width")) ?? 1;
                paint.StrokeCap = style.GetValueOrDefault("stroke-linecap") switch
                {
                    "round" => SKStrokeCap.Round,
                    "square" => SKStrokeCap.Square,
                    _ => SKStrokeCap.Butt
                };
                paint.StrokeJoin = style.GetValueOrDefault("stroke-linejoin") switch
                {
                    "round" => SKStrokeJoin.Round,
                    "bevel" => SKStrokeJoin.Bevel,
                    _ => SKStrokeJoin.Miter
                };
                canvas.DrawPath(path, paint);
            }
        }

        private static Dictionary<string, string> ReadStyle(XElement element, Dictionary<string, string> inherited)
        {
            var style = InheritedStyles.Where(inherited.ContainsKey).ToDictionary(x => x, x => inherited[x]);
            foreach (var attribute in element.Attributes().Where(x => x.Name.NamespaceName.Length == 0))
            {
                style[attribute.Name.LocalName] = attribute.Value.Trim();
            }

            foreach (var declaration in (Attribute(element, "style") ?? string.Empty).Split(';'))
            {
                var parts = declaration.Split(':', 2);
                if (parts.Length == 2)
                {
                    style[parts[0].Trim()] = parts[1].Trim();
                }
            }

            return style;
        }

        private static SKMatrix ParseTransform(string transform)
        {
            var result = SKMatrix.Identity;
            if (string.IsNullOrWhiteSpace(transform))
            {
                return result;
            }

            foreach (Match match in Regex.Matches(transform, @"(\w+)\s*\(([^)]*)\)"))
            {
                var v = ParseNumbers(match.Groups[2].Value);
                float At(int i, float fallback) => v.Length > i ? v[i] : fallback;
                var step = match.Groups[1].Value switch
                {
                    "matrix" when v.Length == 6 => new SKMatrix(v[0], v[2], v[4], v[1], v[3], v[5], 0, 0, 1),
                    "translate" => SKMatrix.CreateTranslation(At(0, 0), At(1, 0)),
                    "scale" => SKMatrix.CreateScale(At(0, 1), At(1, At(0, 1))),
                    "rotate" => SKMatrix.CreateRotationDegrees(At(0, 0), At(1, 0), At(2, 0)),
                    "skewX" => SKMatrix.CreateSkew((float)Math.Tan(At(0, 0) * Math.PI / 180), 0),
                    "skewY" => SKMatrix.CreateSkew(0, (float)Math.Tan(At(0, 0) * Math.PI / 180)),
                    _ => SKMatrix.Identity
                };
                result = result.PreConcat(step);
            }

            return result;
        }

        private static bool TryParseColor(string value, out SKColor color)
        {
            color = SKColors.Empty;
            if (string.IsNullOrWhiteSpace(value) || value == "none" || value == "transparent")
            {
                return false;
            }

            var rgb = Regex.Match(value, @"^rgba?\(([^)]*)\)$");
            if (rgb.Success)
            {
                var parts = rgb.Groups[1].Value.Split(',').Select(x => x.Trim()).ToArray();
                if (parts.Length < 3)
                {
                    return false;
                }

                byte Channel(string part) => (byte)Math.Clamp(part.EndsWith("%") ? ParseFloat(part.TrimEnd('%'), 0) * 2.55f : ParseFloat(part, 0), 0, 255);
                var alpha = parts.Length > 3 ? (byte)Math.Clamp(ParseFloat(parts[3], 1) * 255, 0, 255) : (byte)255;
                color = new SKColor(Channel(parts[0]), Channel(parts[1]), Channel(parts[2]), alpha);
                return true;
            }

            return SKColor.TryParse(value, out color) || NamedColors.TryGetValue(value, out color);
        }

        private static SKColor WithOpacity(SKColor color, float opacity) => color.WithAlpha((byte)Math.Clamp(color.Alpha * opacity, 0, 255));

        private static string Attribute(XElement element, string name) => element.Attribute(name)?.Value;

        private static float? ParseLength(string value)
        {
            if (string.IsNullOrWhiteSpace(value) || value.TrimEnd().EndsWith("%"))
            {
                return null;
            }

            var number = Regex.Match(value, @"^\s*[-+]?(\d+\.?\d*|\.\d+)([eE][-+]?\d+)?");
            return number.Success ? float.Parse(number.Value, NumberStyles.Float, CultureInfo.InvariantCulture) : null;
        }

        private static float ParseFloat(string value, float fallback)
            => float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var result) ? result : fallback;

        private static float[] ParseNumbers(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return Array.Empty<float>();
            }

            return Regex.Matches(value, @"[-+]?(\d+\.?\d*|\.\d+)([eE][-+]?\d+)?")
                .Select(x => float.Parse(x.Value, NumberStyles.Float, CultureInfo.InvariantCulture))
                .ToArray();
        }
    }
}
