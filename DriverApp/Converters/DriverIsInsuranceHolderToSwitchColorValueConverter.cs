/*
 * Colours the insurance-holder switch: true gives the NavigationPrimary resource, while false,
 * null or a non-bool gives GrayColor, taken uncast from the application resources; one-way only.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace DriverApp.Converters
{
    public class DriverIsInsuranceHolderToSwitchColorValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var driverIsInsuranceHolder = value is bool isHolder && isHolder;
            return Application.Current.Resources[driverIsInsuranceHolder ? "NavigationPrimary" : "GrayColor"];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
