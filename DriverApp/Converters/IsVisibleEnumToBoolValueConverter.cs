using System;
using System.Globalization;
using Xamarin.Forms;

namespace DriverApp.Converters
{
    public class IsVisibleEnumToBoolValueConverter : IValueConverter
    {
        /// <summary>
        /// Works for any enum type by comparing its numeric value with zero; null or a non-enum
        /// value is hidden.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The first member of an enum (e.g. JobActivityType.NoAssociatedAction) means there is nothing to show.
            return value is Enum enumValue && System.Convert.ToInt64(enumValue, CultureInfo.InvariantCulture) != 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
