/*
 * Maps AdditionalDamageOptionTypes values to localized strings and back. Convert builds a resource
 * key from the lowercased enum name, and ConvertBack compares the displayed text against three
 * known resource strings to recover the enum.
 */
using System;
using System.Globalization;
using System.Text;
using DriverApp.Domain;
using DriverApp.Resources.Localization;
using Xamarin.Forms;

namespace DriverApp.Converters
{
    internal class AdditionalDamageOptionTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return null;
            
            var type = ((AdditionalDamageOptionTypes) value).ToString().ToLower();
            // The key must match an AppResource entry exactly, e.g. Yes becomes
            // additonal_damage_option_yes, which is the same text ConvertBack compares against.
            var resourceName = "additonal_damage_option_" + type;
            return AppResource.ResourceManager.GetString(resourceName);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // ToString is called on value directly, so a null value throws here. The == comparison
            // is an exact ordinal match against the current-culture resource text.
            if (value.ToString() == AppResource.additonal_damage_option_uncontrollable)
            {
                return AdditionalDamageOptionTypes.Uncontrollable;
            }

            if (value.ToString() == AppResource.additonal_damage_option_no)
            {
                return AdditionalDamageOptionTypes.No;
            }

            if (value.ToString() == AppResource.additonal_damage_option_yes)
            {
                return AdditionalDamageOptionTypes.Yes;
            }

            // Any text that matches none of the three labels, including an empty string, falls
            // back to NoOption.
            return AdditionalDamageOptionTypes.NoOption;
        }
    }
}
