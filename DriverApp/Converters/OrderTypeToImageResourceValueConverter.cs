/*
 * Turns an order-type string into an SVG icon URI; null, whitespace or non-string values give
 * null. One-way only.
 */
using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace DriverApp.Converters
{
    public class OrderTypeToImageResourceValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var orderType = value as string;
            if (string.IsNullOrWhiteSpace(orderType))
            {
                return null;
            }

            // Keeps only letters and digits, lower-cased: "Road Side-Assist" becomes
            // ic_ordertype_roadsideassist.svg, while "--" leaves an empty name.
            var iconName = new string(orderType.Where(char.IsLetterOrDigit).ToArray()).ToLowerInvariant();
            return $"resource://DriverApp.Resources.Icons.ic_ordertype_{iconName}.svg";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
