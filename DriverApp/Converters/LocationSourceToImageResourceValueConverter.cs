/*
 * Builds the SVG icon URI for a LocationSource from its lower-cased enum name. Null or any other
 * type falls back to Unknown, giving ic_locationsource_unknown.svg. One-way only.
 */
using System;
using System.Globalization;
using DriverApp.Domain;
using Xamarin.Forms;

namespace DriverApp.Converters
{
    public class LocationSourceToImageResourceValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var source = value is LocationSource locationSource ? locationSource : LocationSource.Unknown;
            return $"resource://DriverApp.Resources.Icons.ic_locationsource_{source.ToString().ToLowerInvariant()}.svg";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
