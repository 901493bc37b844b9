/*
 * Turns a base64-encoded string into an ImageSource for binding; a null input yields a null
 * source, and the reverse direction is not supported.
 */
using System;
using System.Globalization;
using System.IO;
using Xamarin.Forms;

namespace DriverApp.Converters
{
    public class Base64StringToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ImageSource result = null;
            if (value != null)
            {
                // Decoding happens inside the stream factory, so malformed base64 throws only when
                // the image actually reads the stream, not during conversion.
                result = ImageSource.FromStream(() => new MemoryStream(System.Convert.FromBase64String((string)value)));    
            }
            
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
