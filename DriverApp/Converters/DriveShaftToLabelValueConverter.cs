/*
 * Converts a DriveShaft enum value into its localized label by building the resource key
 * vehicle_properties_driveshaft_ followed by the lowercased member name; converting back is not
 * supported.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using DriverApp.Domain;
using DriverApp.Resources.Localization;

namespace DriverApp.Converters
{
    public class DriveShaftToLabelValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or non-DriveShaft value makes the cast throw, and an unknown key yields null
            // from GetString.
            var type = ((DriveShaft)value).ToString().ToLower();
            var resourceName = "vehicle_properties_driveshaft_" + type;
            return AppResource.ResourceManager.GetString(resourceName);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
