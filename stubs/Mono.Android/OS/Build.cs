// Stand-in for Mono.Android's Android.OS.Build, BuildVersionCodes and IBinder: the device's OS version.
namespace Android.OS
{
    public enum BuildVersionCodes
    {
        Tiramisu = 33,
        UpsideDownCake = 34
    }

    public static class Build
    {
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.UpsideDownCake;
        }
    }

    public interface IBinder
    {
    }
}
