/*
 * Android half of a Xamarin.Forms effect: when Android attaches or detaches it on a view, it
 * raises load or unload on the shared effect of the same name.
 */
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ResolutionGroupName("DriverApp")]
[assembly: ExportEffect(typeof(DriverApp.Droid.Effects.ViewLifecycleEffect), nameof(DriverApp.Effects.ViewLifecycleEffect))]

namespace DriverApp.Droid.Effects
{
    public class ViewLifecycleEffect : PlatformEffect
    {
        protected override void OnAttached()
        {
            // Raises only on the first shared effect of that type on the element, and does nothing
            // if none is found.
            Element.Effects.OfType<DriverApp.Effects.ViewLifecycleEffect>().FirstOrDefault()?.RaiseLoaded();
        }

        protected override void OnDetached()
        {
            Element.Effects.OfType<DriverApp.Effects.ViewLifecycleEffect>().FirstOrDefault()?.RaiseUnloaded();
        }
    }
}
