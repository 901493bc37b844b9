using System;
using System.Globalization;
using Xamarin.Forms;

namespace DriverApp.Converters
{
    public class RoadIndicatorTextColorValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Provincial roads (N...) have a yellow sign with black text; highways and other roads have white text.
            var roadIndicator = value as string;
            // N in either case followed by a digit: "n34" counts, while null, "N" or "Nx" give
            // white text.
            var isProvincialRoad = roadIndicator?.Length > 1
                                   && char.ToUpperInvariant(roadIndicator[0]) == 'N'
                                   && char.IsDigit(roadIndicator[1]);

            return isProvincialRoad ? Color.Black : Color.White;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
