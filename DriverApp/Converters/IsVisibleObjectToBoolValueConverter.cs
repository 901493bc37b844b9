/*
 * Shows an element whenever the bound value is non-null, so false, 0 and an empty string still
 * count as visible; one-way only.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace DriverApp.Converters
{
    public class IsVisibleObjectToBoolValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
