// Stand-in for Mono.Android's Android.Provider namespace: MainActivity and AndroidMediaPermissionsService import it and use nothing from it.
namespace Android.Provider
{
    public static class MediaStore
    {
    }
}
