/*
 * Turns static Xamarin.Essentials events into Rx observables, one property per event. Each
 * property body runs on every read and builds a new Observable.FromEvent sequence, so nothing is
 * attached until Subscribe. Subscribing adds a handler to the static event, and disposing the
 * subscription removes it. The conversion lambda drops the sender and pushes only the event args
 * to observers. Subscribing does not start a sensor; readings arrive only after the matching Start
 * call.
 */
using System;
using System.Reactive.Linq;

namespace Xamarin.Essentials
{
    public static class Events
    {
        /// <summary>
        /// Rx supplies an Action taking the event args, and the lambda wraps it as the EventHandler
        /// the event expects, ignoring the sender. The same shape repeats for every property below.
        /// </summary>
        public static IObservable<AccelerometerChangedEventArgs> AccelerometerReadingChanged =>
            Observable.FromEvent<EventHandler<AccelerometerChangedEventArgs>, AccelerometerChangedEventArgs>(
                handler => (sender, e) => handler(e),
                x => Accelerometer.ReadingChanged += x,
                x => Accelerometer.ReadingChanged -= x);

        /// <summary>
        /// ShakeDetected uses the non-generic EventHandler, so the element type is plain EventArgs
        /// and carries no reading. Subscribers, as in the diagnostics service, only learn that a
        /// shake happened.
        /// </summary>
        public static IObservable<EventArgs> AccelerometerShakeDetected =>
            Observable.FromEvent<EventHandler, EventArgs>(
                handler => (sender, e) => handler(e),
                x => Accelerometer.ShakeDetected += x,
                x => Accelerometer.ShakeDetected -= x);

        /// <summary>
        /// Unlike the sensor events, this one has no Start call to pair with; values arrive
        /// whenever OnAppAction is raised.
        /// </summary>
        public static IObservable<AppActionEventArgs> AppActionsOnAppAction =>
            Observable.FromEvent<EventHandler<AppActionEventArgs>, AppActionEventArgs>(
                handler => (sender, e) => handler(e),
                x => AppActions.OnAppAction += x,
                x => AppActions.OnAppAction -= x);

        public static IObservable<BarometerChangedEventArgs> BarometerReadingChanged =>
            Observable.FromEvent<EventHandler<BarometerChangedEventArgs>, BarometerChangedEventArgs>(
                handler => (sender, e) => handler(e),
                x => Barometer.ReadingChanged += x,
                x => Barometer.ReadingChanged -= x);

        public static IObservable<BatteryInfoChangedEventArgs> BatteryBatteryInfoChanged =>
            Observable.FromEvent<EventHandler<BatteryInfoChangedEventArgs>, BatteryInfoChangedEventArgs>(
                handler => (sender, e) => handler(e),
                x => Battery.BatteryInfoChanged += x,
                x => Battery.BatteryInfoChanged -= x);

        public static IObservable<EnergySaverStatusChangedEventArgs> BatteryEnergySaverStatusChanged =>
            Observable.FromEvent<EventHandler<EnergySaverStatusChangedEventArgs>, EnergySaverStatusChangedEventArgs>(
                handler => (sender, e) => handler(e),
                x => Battery.EnergySaverStatusChanged += x,
                x => Battery.EnergySaverStatusChanged -= x);

        /// <summary>
        /// The event is declared as EventHandler&lt;EventArgs&gt;, so, as with shake detection, its
        /// values carry no content; read the clipboard itself to see what changed.
        /// </summary>
        public static IObservable<EventArgs> ClipboardClipboardContentChanged =>
            Observable.FromEvent<EventHandler<EventArgs>, EventArgs>(
                handler => (sender, e) => handler(e),
                x => Clipboard.ClipboardContentChanged += x,
                x => Clipboard.ClipboardContentChanged -= x);

        /// <summary>
        /// The diagnostics service subscribes to this sequence and then calls
        /// Compass.Start(SensorSpeed.UI); that order attaches the handler before the first reading.
        /// </summary>
        public static IObservable<CompassChangedEventArgs> CompassReadingChanged =>
            Observable.FromEvent<EventHandler<CompassChangedEventArgs>, CompassChangedEventArgs>(
                handler => (sender, e) => handler(e),
                x => Compass.ReadingChanged += x,
                x => Compass.ReadingChanged -= x);

        public static IObservable<ConnectivityChangedEventArgs> ConnectivityConnectivityChanged =>
            Observable.FromEvent<EventHandler<ConnectivityChangedEventArgs>, ConnectivityChangedEventArgs>(
                handler => (sender, e) => handler(e),
                x => Connectivity.ConnectivityChanged += x,
                x => Connectivity.ConnectivityChanged -= x);

        public static IObservable<DisplayInfoChangedEventArgs> DeviceDisplayMainDisplayInfoChanged =>
            Observable.FromEvent<EventHandler<DisplayInfoChangedEventArgs>, DisplayInfoChangedEventArgs>(
                handler => (sender, e) => handler(e),
                x => DeviceDisplay.MainDisplayInfoChanged += x,
                x => DeviceDisplay.MainDisplayInfoChanged -= x);

        public static IObservable<GyroscopeChangedEventArgs> GyroscopeReadingChanged =>
            Observable.FromEvent<EventHandler<GyroscopeChangedEventArgs>, GyroscopeChangedEventArgs>(
                handler => (sender, e) => handler(e),
                x => Gyroscope.ReadingChanged += x,
                x => Gyroscope.ReadingChanged -= x);

        public static IObservable<MagnetometerChangedEventArgs> MagnetometerReadingChanged =>
            Observable.FromEvent<EventHandler<MagnetometerChangedEventArgs>, MagnetometerChangedEventArgs>(
                handler => (sender, e) => handler(e),
                x => Magnetometer.ReadingChanged += x,
                x => Magnetometer.ReadingChanged -= x);

        /// <summary>
        /// If the orientation sensor is unsupported, Start throws FeatureNotSupportedException, but
        /// an existing subscription stays attached and simply never yields.
        /// </summary>
        public static IObservable<OrientationSensorChangedEventArgs> OrientationSensorReadingChanged =>
            Observable.FromEvent<EventHandler<OrientationSensorChangedEventArgs>, OrientationSensorChangedEventArgs>(
                handler => (sender, e) => handler(e),
                x => OrientationSensor.ReadingChanged += x,
                x => OrientationSensor.ReadingChanged -= x);
    }
}
