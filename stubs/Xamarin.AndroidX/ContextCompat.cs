// Stand-in for Xamarin.AndroidX.Core's ContextCompat: the colour of a resource id, from the app's resources.
using Android.Content;

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        public static int GetColor(Context context, int id) => context.Resources.GetColor(id);
    }
}
