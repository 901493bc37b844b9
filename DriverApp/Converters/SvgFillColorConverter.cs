/*
 * Turns a Xamarin.Forms Color into a one-entry map from the black icon fill to that colour's hex
 * form, for binding as a colour replacement table. Any value that is not a Color gives null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Forms;

namespace DriverApp.Converters
{
    public class SvgFillColorConverter : IValueConverter
    {
        // The icons are drawn in black; the map recolours them for an SvgCachedImage.
        private const string ICON_COLOR = "#000000";

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is Color color))
            {
                return null;
            }

            // Alpha is dropped. Each channel from 0 to 1 is scaled to 255 and rounded, e.g. R 0.5
            // → 127.5 → 128 → "80", so the colour starts "#80".
            var hex = string.Format(
                CultureInfo.InvariantCulture,
                "#{0:X2}{1:X2}{2:X2}",
                (int)Math.Round(color.R * 255),
                (int)Math.Round(color.G * 255),
                (int)Math.Round(color.B * 255));

            return new Dictionary<string, string> { { ICON_COLOR, hex } };
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
