// Stand-in for Xamarin.AndroidX.Core's AndroidX.Core.View namespace: AndroidMediaPermissionsService imports it and uses nothing from it.
namespace AndroidX.Core.View
{
    public static class ViewCompat
    {
    }
}
