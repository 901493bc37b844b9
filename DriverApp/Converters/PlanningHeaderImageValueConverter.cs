using System;
using System.Globalization;
using Xamarin.Forms;

namespace DriverApp.Converters
{
    public class PlanningHeaderImageValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var isTowingVehicleSwitch = value is bool isSwitch && isSwitch;
            return isTowingVehicleSwitch ? "ic_towing_vehicle_switch" : "ic_towing_vehicle";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
