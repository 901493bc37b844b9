/*
 * Builds an embedded SVG resource URI from a towing vehicle type string. Null or blank input gives
 * null.
 */
using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace DriverApp.Converters
{
    public class TowingVehicleTypeToImageResourceValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var towingVehicleType = value as string;
            if (string.IsNullOrWhiteSpace(towingVehicleType))
            {
                return null;
            }

            // Only letters and digits are kept, in lower case, e.g. "Tow Truck-2" → "towtruck2" →
            // "...ic_towingvehicle_towtruck2.svg".
            var iconName = new string(towingVehicleType.Where(char.IsLetterOrDigit).ToArray()).ToLowerInvariant();
            return $"resource://DriverApp.Resources.Icons.ic_towingvehicle_{iconName}.svg";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
