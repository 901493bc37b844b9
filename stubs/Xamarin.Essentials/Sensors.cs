// Stand-in for Xamarin.Essentials' sensor, battery, clipboard, display and app-action events: this device has none of them, so they never fire.
using System;

namespace Xamarin.Essentials
{
    public class AccelerometerChangedEventArgs : EventArgs
    {
    }

    public class AppActionEventArgs : EventArgs
    {
    }

    public class BarometerChangedEventArgs : EventArgs
    {
    }

    public class BatteryInfoChangedEventArgs : EventArgs
    {
    }

    public class EnergySaverStatusChangedEventArgs : EventArgs
    {
    }

    public class CompassChangedEventArgs : EventArgs
    {
    }

    public class DisplayInfoChangedEventArgs : EventArgs
    {
    }

    public class GyroscopeChangedEventArgs : EventArgs
    {
    }

    public class MagnetometerChangedEventArgs : EventArgs
    {
    }

    public class OrientationSensorChangedEventArgs : EventArgs
    {
    }

    public static class Accelerometer
    {
        public static event EventHandler<AccelerometerChangedEventArgs> ReadingChanged { add { } remove { } }

        public static event EventHandler ShakeDetected { add { } remove { } }
    }

    public static class AppActions
    {
        public static event EventHandler<AppActionEventArgs> OnAppAction { add { } remove { } }
    }

    public static class Barometer
    {
        public static event EventHandler<BarometerChangedEventArgs> ReadingChanged { add { } remove { } }
    }

    public static class Battery
    {
        public static event EventHandler<BatteryInfoChangedEventArgs> BatteryInfoChanged { add { } remove { } }

        public static event EventHandler<EnergySaverStatusChangedEventArgs> EnergySaverStatusChanged { add { } remove { } }
    }

    public static class Clipboard
    {
        public static event EventHandler<EventArgs> ClipboardContentChanged { add { } remove { } }
    }

    public static class Compass
    {
        public static event EventHandler<CompassChangedEventArgs> ReadingChanged { add { } remove { } }
    }

    public static class DeviceDisplay
    {
        public static event EventHandler<DisplayInfoChangedEventArgs> MainDisplayInfoChanged { add { } remove { } }
    }

    public static class Gyroscope
    {
        public static event EventHandler<GyroscopeChangedEventArgs> ReadingChanged { add { } remove { } }
    }

    public static class Magnetometer
    {
        public static event EventHandler<MagnetometerChangedEventArgs> ReadingChanged { add { } remove { } }
    }

    public static class OrientationSensor
    {
        public static event EventHandler<OrientationSensorChangedEventArgs> ReadingChanged { add { } remove { } }
    }
}
