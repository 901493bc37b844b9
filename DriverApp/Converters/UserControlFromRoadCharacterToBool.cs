/*
 * Sorts a road indicator into one of three road kinds and reports whether that kind equals the
 * binding parameter, ignoring case. A view can use this to show a control for one road kind only.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace DriverApp.Converters
{
    public class UserControlFromRoadCharacterToBool : IValueConverter
    {
        private const string REGULAR_ROAD = "RegularRoad";
        private const string PROVINCIAL_ROAD = "ProvincialRoad";
        private const string REMAINDER_ROAD = "RemainderRoad";

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // GetRoadKind never returns null, so a null or non-string parameter always gives
            // false.
            return string.Equals(GetRoadKind(value as string), parameter as string, StringComparison.OrdinalIgnoreCase);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// A leading A or N in either case, followed by a digit, picks regular or provincial.
        /// Anything else, including null or a single character, is the remainder kind. E.g. "a12" →
        /// RegularRoad, "N7" → ProvincialRoad, "S100" → RemainderRoad.
        /// </summary>
        private static string GetRoadKind(string roadIndicator)
        {
            if (roadIndicator?.Length > 1 && char.IsDigit(roadIndicator[1]))
            {
                switch (char.ToUpperInvariant(roadIndicator[0]))
                {
                    case 'A':
                        return REGULAR_ROAD;
                    case 'N':
                        return PROVINCIAL_ROAD;
                }
            }

            return REMAINDER_ROAD;
        }
    }
}
