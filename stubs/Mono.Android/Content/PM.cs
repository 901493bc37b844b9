// Stand-in for Mono.Android's Android.Content.PM enums: configuration changes, orientations, permission results, service types.
using System;

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400
    }

    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1,
        User = 2
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }

    [Flags]
    public enum ForegroundService
    {
        TypeDataSync = 1,
        TypeLocation = 8
    }
}
