// Stand-in for FFImageLoading.Forms' ImageSourceConverter: "resource://" to an embedded resource, http(s) to a URI, anything else to a file.
using System;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class ImageSourceConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return null;
            }

            var text = value.Trim();
            if (text.StartsWith("resource://", StringComparison.OrdinalIgnoreCase))
            {
                return new EmbeddedResourceImageSource(new Uri(text));
            }

            if (Uri.TryCreate(text, UriKind.Absolute, out var uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
            {
                return ImageSource.FromUri(uri);
            }

            return ImageSource.FromFile(text);
        }
    }
}
