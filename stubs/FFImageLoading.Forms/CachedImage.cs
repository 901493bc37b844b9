// Stand-in for FFImageLoading.Forms' CachedImage: an image view holding its Source and ErrorPlaceholder (no loading or rendering).
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : View
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(CachedImage), null);

        public static readonly BindableProperty ErrorPlaceholderProperty = BindableProperty.Create(nameof(ErrorPlaceholder), typeof(ImageSource), typeof(CachedImage), null);

        [TypeConverter(typeof(ImageSourceConverter))]
        public ImageSource Source
        {
            get => (ImageSource)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        [TypeConverter(typeof(ImageSourceConverter))]
        public ImageSource ErrorPlaceholder
        {
            get => (ImageSource)GetValue(ErrorPlaceholderProperty);
            set => SetValue(ErrorPlaceholderProperty, value);
        }
    }
}
