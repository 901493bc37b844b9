/*
 * Picks the switch thumb colour: true gives the NavigationPrimary resource and anything else
 * GrayColor, both returned uncast from the application resources; one-way only.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace DriverApp.Converters
{
    public class DefaultNativeMapBoolToSwitchThumbColorValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var useDefaultNativeMap = value is bool isOn && isOn;
            return Application.Current.Resources[useDefaultNativeMap ? "NavigationPrimary" : "GrayColor"];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
