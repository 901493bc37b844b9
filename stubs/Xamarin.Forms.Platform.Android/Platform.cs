// Stand-in for Xamarin.Forms.Platform.Android's ColorExtensions and PlatformEffect: Forms colours as Android colours, and the base of Android effects.
namespace Xamarin.Forms.Platform.Android
{
    public static class ColorExtensions
    {
        public static global::Android.Graphics.Color ToAndroid(this Color self) =>
            new global::Android.Graphics.Color(ToByte(self.R), ToByte(self.G), ToByte(self.B), ToByte(self.A));

        private static int ToByte(double component) => (int)System.Math.Round(System.Math.Clamp(component, 0, 1) * 255);
    }

    public abstract class PlatformEffect : PlatformEffect<global::Android.Views.ViewGroup, global::Android.Views.View>
    {
    }
}
