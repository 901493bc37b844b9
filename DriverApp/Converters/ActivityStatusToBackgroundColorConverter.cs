/*
 * Converts a priority flag to a background colour: true gives the SweetRedColor resource, while
 * false, null or a non-bool gives white; converting back is unsupported.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace DriverApp.Converters
{
    public class ActivityStatusToBackgroundColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var isPriority = value is bool priority && priority;
            return isPriority ? (Color)Application.Current.Resources["SweetRedColor"] : Color.White;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
