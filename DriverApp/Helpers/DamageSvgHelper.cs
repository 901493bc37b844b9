/*
 * Rewrites an SVG so that its CSS lives in presentation attributes. It gathers the text of all
 * style elements, parses it into rules, removes those elements, then visits every element. For
 * each element it applies the matching rules in stylesheet order, then the element's own style
 * attribute. Specificity is not weighed, so a later declaration of a property always overwrites an
 * earlier one, and inline values win over sheet values. Only selectors made of an optional tag or
 * *, an optional #id and any number of .classes are kept; others are dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace DriverApp.Helpers
{
    public static class DamageSvgHelper
    {
        /// <summary>
        /// Non-greedy and Singleline, so each comment is removed by itself even when it spans
        /// lines.
        /// </summary>
        private static readonly Regex _cssComment = new Regex(@"/\*.*?\*/", RegexOptions.Singleline);
        /// <summary>
        /// Selectors are the text before an opening brace; declarations are the text up to the next
        /// closing brace, with no braces inside.
        /// </summary>
        private static readonly Regex _cssRule = new Regex(@"(?<selectors>[^{}]+)\{(?<declarations>[^{}]*)\}");
        /// <summary>
        /// E.g. "path#door.dent.left" → tag path, id #door, classes .dent.left. "g &gt; path" does
        /// not match and is skipped.
        /// </summary>
        private static readonly Regex _simpleSelector = new Regex(@"^(?<tag>[A-Za-z][\w-]*|\*)?(?<id>#[\w-]+)?(?<classes>(\.[\w-]+)*)$");

        // SkiaSharp's SVG reader ignores <style> sheets, so their rules are written onto the elements as presentation attributes.
        public static string ConvertToSkSvgWithStyling(string svg)
        {
            if (string.IsNullOrWhiteSpace(svg))
            {
                return svg;
            }

            // Blank input has already returned unchanged; XDocument.Parse throws on text that is
            // not well-formed XML.
            var document = XDocument.Parse(svg);
            var styleSheets = document.Descendants().Where(x => x.Name.LocalName == "style").ToList();
            var rules = ParseRules(string.Join(Environment.NewLine, styleSheets.Select(x => x.Value)));
            // The style elements are removed before the walk, so they are not visited and no
            // element is removed while Descendants is enumerated lazily.
            styleSheets.ForEach(x => x.Remove());

            foreach (var element in document.Descendants())
            {
                foreach (var rule in rules.Where(x => Matches(x.Selector, element)))
                {
                    ApplyDeclarations(element, rule.Declarations);
                }

                var inlineStyle = element.Attribute("style");
                if (inlineStyle != null)
                {
                    // The removed attribute still keeps its Value, which is read next.
                    inlineStyle.Remove();
                    ApplyDeclarations(element, inlineStyle.Value);
                }
            }

            return document.ToString(SaveOptions.DisableFormatting);
        }

        private static List<(Match Selector, string Declarations)> ParseRules(string css)
        {
            var rules = new List<(Match Selector, string Declarations)>();

            foreach (Match rule in _cssRule.Matches(_cssComment.Replace(css, string.Empty)))
            {
                foreach (var selector in rule.Groups["selectors"].Value.Split(','))
                {
                    var simpleSelector = _simpleSelector.Match(selector.Trim());
                    // Every group of the pattern is optional, so an empty selector, such as one
                    // left by a trailing comma, matches with length 0 and is dropped.
                    if (simpleSelector.Success && simpleSelector.Length > 0)
                    {
                        rules.Add((simpleSelector, rule.Groups["declarations"].Value));
                    }
                }
            }

            return rules;
        }

        private static bool Matches(Match selector, XElement element)
        {
            var tag = selector.Groups["tag"].Value;
            if (tag.Length > 0 && tag != "*" && tag != element.Name.LocalName)
            {
                return false;
            }

            var id = selector.Groups["id"].Value;
            // Substring(1) drops the "#". A missing id attribute casts to null and never matches.
            if (id.Length > 0 && (string)element.Attribute("id") != id.Substring(1))
            {
                return false;
            }

            var elementClasses = ((string)element.Attribute("class") ?? string.Empty)
                .Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

            // Every selector class must be among the element's classes. A selector with no classes
            // matches, since All on an empty sequence is true.
            return selector.Groups["classes"].Value
                .Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries)
                .All(x => elementClasses.Contains(x));
        }

        /// <summary>
        /// Each name:value pair sets the attribute of that name, e.g. "fill: red !important" →
        /// fill="red". Pairs without a name before the colon, or with an empty value, are skipped.
        /// </summary>
        private static void ApplyDeclarations(XElement element, string declarations)
        {
            foreach (var declaration in declarations.Split(';'))
            {
                var separator = declaration.IndexOf(':');
                if (separator <= 0)
                {
                    continue;
                }

                var property = declaration.Substring(0, separator).Trim();
                var value = declaration.Substring(separator + 1).Replace("!important", string.Empty).Trim();
                if (property.Length > 0 && value.Length > 0)
                {
                    element.SetAttributeValue(property, value);
                }
            }
        }
    }
}
