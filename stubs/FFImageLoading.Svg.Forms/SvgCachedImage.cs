// Stand-in for FFImageLoading.Svg.Forms' SvgCachedImage: a CachedImage for SVG sources with its string replacements (no rendering).
using System.Collections.Generic;
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace FFImageLoading.Svg.Forms
{
    public class SvgCachedImage : CachedImage
    {
        public static readonly BindableProperty ReplaceStringMapProperty = BindableProperty.Create(nameof(ReplaceStringMap), typeof(Dictionary<string, string>), typeof(SvgCachedImage), null);

        public Dictionary<string, string> ReplaceStringMap
        {
            get => (Dictionary<string, string>)GetValue(ReplaceStringMapProperty);
            set => SetValue(ReplaceStringMapProperty, value);
        }
    }
}
