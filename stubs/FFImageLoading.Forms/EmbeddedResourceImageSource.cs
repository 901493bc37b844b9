// Stand-in for FFImageLoading.Forms' EmbeddedResourceImageSource: an image named by a "resource://" URI.
using System;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class EmbeddedResourceImageSource : ImageSource
    {
        public EmbeddedResourceImageSource(Uri uri)
        {
            Uri = uri ?? throw new ArgumentNullException(nameof(uri));
        }

        public Uri Uri { get; }

        public string ResourceName => Uri.OriginalString.Substring("resource://".Length);

        public override bool IsEmpty => string.IsNullOrEmpty(ResourceName);

        public override string ToString()
        {
            return "Resource: " + ResourceName;
        }
    }
}
