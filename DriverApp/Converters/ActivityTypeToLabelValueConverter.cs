/*
 * Converts a JobActivityType value into a localized display label: the enum member name is
 * lowercased, appended to a resource key prefix, looked up in AppResource, and returned after a
 * leading separator.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using DriverApp.Domain;
using DriverApp.Resources.Localization;

namespace DriverApp.Converters
{
    public class ActivityTypeToLabelValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var type = ((JobActivityType)value).ToString().ToLower();
            var resourceName = "planning_activitytype_" + type;
            var name = AppResource.ResourceManager.GetString(resourceName);
            // A missing resource key yields only the separator, because GetString returns null and
            // string concatenation treats null as empty.
            return " · " + name;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
