/*
 * Maps a JobActivityType to its small icon through the ToSmallIconResource extension; any other
 * value, including null, gives no image. One-way only.
 */
using System;
using System.Globalization;
using DriverApp.Domain;
using DriverApp.Extensions;
using Xamarin.Forms;

namespace DriverApp.Converters
{
    public class JobActivityTypeToImageResourceValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is JobActivityType activityType ? activityType.ToSmallIconResource() : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
