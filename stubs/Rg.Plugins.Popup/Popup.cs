// Stand-in for Rg.Plugins.Popup's Popup: the platform initialisation the Android head calls.
namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(object context)
        {
            IsInitialized = true;
        }
    }
}
