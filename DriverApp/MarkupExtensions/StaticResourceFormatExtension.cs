/*
 * XAML markup extension that looks up a localized string by key in the app resource manager and,
 * when a format is set, places it into that format; with no key it yields null.
 */
using DriverApp.Resources.Localization;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverApp.MarkupExtensions
{
    [ContentProperty(nameof(StaticResourceKey))]
    public class StaticResourceFormatExtension : IMarkupExtension
    {
        public string StringFormat { get; set; }

        public string StaticResourceKey { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            string localizedString = null;

            if (StaticResourceKey != null)
            {
                localizedString = AppResource.ResourceManager.GetString(StaticResourceKey);

                if (!string.IsNullOrEmpty(StringFormat))
                {
                    // With StringFormat "Total: {0}" and a looked-up value "5", the result is
                    // "Total: 5"; an unknown key gives a null value, which string.Format renders
                    // as empty text.
                    return string.Format(StringFormat, localizedString);
                }
            }

            return localizedString;
        }
    }
}
