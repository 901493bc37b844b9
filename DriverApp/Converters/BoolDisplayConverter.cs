/*
 * Shows a boolean-like value as a localized yes, no or unknown label, and converts a label back to
 * the lowercase strings true or false, or to null for unknown.
 */
using System;
using System.Globalization;
using DriverApp.Resources.Localization;
using Xamarin.Forms;

namespace DriverApp.Converters
{
    public class BoolDisplayConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {

            // Comparing ToString case-insensitively accepts both bool values and strings such as
            // true or TRUE.
            if (string.Equals(value?.ToString(), bool.TrueString, StringComparison.InvariantCultureIgnoreCase))
            {
                return AppResource.boolean_picker_yes;
            }

            if (string.Equals(value?.ToString(), bool.FalseString, StringComparison.InvariantCultureIgnoreCase))
            {
                return AppResource.boolean_picker_no;
            }

            // Only null maps to unknown; a non-null value that is neither true nor false falls
            // through and returns null.
            if (value == null)
            {
                return AppResource.boolean_picker_unknown;
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value?.ToString() == AppResource.boolean_picker_yes)
            {
                // ConvertBack returns strings, not bool values, so the yes label gives the
                // lowercase string true.
                return bool.TrueString.ToLowerInvariant();
            }

            if (value?.ToString() == AppResource.boolean_picker_no)
            {
                return bool.FalseString.ToLowerInvariant();
            }

            // The unknown label and any unrecognized text both give null.
            if (value?.ToString() == AppResource.boolean_picker_unknown)
            {
                return null;
            }

            return null;
        }
    }
}
