/*
 * Shows an element only when the value's text has a non-whitespace character: "  " and null are
 * hidden, while 0 becomes "0" and is shown.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace DriverApp.Converters
{
    public class IsVisibleStringToBoolValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !string.IsNullOrWhiteSpace(value?.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
