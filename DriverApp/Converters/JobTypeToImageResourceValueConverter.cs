/*
 * Builds an embedded SVG resource URI for a JobType from its translation key; any other value
 * gives null. One-way only.
 */
using System;
using System.Globalization;
using DriverApp.Domain;
using DriverApp.Extensions;
using Xamarin.Forms;

namespace DriverApp.Converters
{
    public class JobTypeToImageResourceValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is JobType jobType))
            {
                return null;
            }

            // One icon per job type label: planning_jobtype_x is drawn by ic_jobtype_x.
            var iconName = jobType.ToTranslationKey().Replace("planning_jobtype_", "ic_jobtype_");
            // A key "planning_jobtype_abc" gives a URI ending in ic_jobtype_abc.svg; a key lacking
            // that prefix is used unchanged as the icon name.
            return $"resource://DriverApp.Resources.Icons.{iconName}.svg";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
