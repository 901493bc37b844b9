// Stand-in for Xamarin.CommunityToolkit's XCT initializer the Android head calls.
namespace Xamarin.CommunityToolkit.Helpers
{
    public static class XCT
    {
        public static bool IsInitialized { get; private set; }

        public static void Init()
        {
            IsInitialized = true;
        }
    }
}
