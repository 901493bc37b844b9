/*
 * Looks up the localized label for a JobType by its translation key in AppResource, using the
 * current UI culture rather than the culture argument; unknown keys and non-JobType values give
 * null.
 */
using System;
using System.Globalization;
using DriverApp.Domain;
using DriverApp.Extensions;
using DriverApp.Resources.Localization;
using Xamarin.Forms;

namespace DriverApp.Converters
{
    public class JobTypeToLabelValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is JobType jobType ? AppResource.ResourceManager.GetString(jobType.ToTranslationKey()) : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
