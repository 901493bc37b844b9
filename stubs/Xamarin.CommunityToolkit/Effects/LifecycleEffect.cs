// Stand-in for Xamarin.CommunityToolkit's LifecycleEffect: Loaded when its element is attached to a shown page, Unloaded when detached.
using System;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Effects
{
    public class LifecycleEffect : RoutingEffect
    {
        public LifecycleEffect()
            : base("Xamarin.CommunityToolkit.LifecycleEffect")
        {
        }

        public event EventHandler Loaded;

        public event EventHandler Unloaded;

        protected override void OnAttached()
        {
            base.OnAttached();
            Loaded?.Invoke(Element, EventArgs.Empty);
        }

        protected override void OnDetached()
        {
            Unloaded?.Invoke(Element, EventArgs.Empty);
            base.OnDetached();
        }
    }
}
