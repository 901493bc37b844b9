/*
 * Keeps SvgCachedImage referenced so the linker does not strip it.
 */
using FFImageLoading.Svg.Forms;

namespace DriverApp.Setup
{
    [Preserve(AllMembers = true)]
    public sealed class LinkerPleaseInclude
    {
        public void Include(SvgCachedImage image)
        {
            var cachedImage = image;
        }
    }
}
