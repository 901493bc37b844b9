/*
 * Appends " *" to mark required text, one-way only. A ChecklistItem is judged by its own
 * IsRequired, and any other value is judged by the converter parameter.
 */
using System;
using System.Globalization;
using DriverApp.Domain;
using Xamarin.Forms;

namespace DriverApp.Converters
{
    public class CheckListBoolToRequiredStarStringSymbolConverter : IValueConverter
    {
        private const string REQUIRED_SYMBOL = " *";

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is ChecklistItem item)
            {
                return item.IsRequired == true ? item.Description + REQUIRED_SYMBOL : item.Description;
            }

            // Only a boxed bool counts, not the text "True" from a XAML parameter; a null value
            // with true gives just " *".
            var isRequired = parameter is bool required && required;
            return isRequired ? value + REQUIRED_SYMBOL : value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
