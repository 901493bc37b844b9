/*
 * Turns device sensor activity into analytics events. The constructor runs each Setup method once.
 * Each sensor setup subscribes a handler that calls TrackEvent with a NotificationKeys value's
 * name, then starts the sensor at UI speed. The service exposes no members, so all its effect
 * comes from these construction-time subscriptions.
 */
using System;
using System.Reactive.Linq;
using DriverApp.Models.SensorManagers;
using DriverApp.Services.Crashes;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DriverApp.Services.Diagnostics
{
    public class DiagonsticService : IDiagnosticService
    {
        public DiagonsticService(IAppAnaliticsService appAnaliticsService, ICrashesService crashesService)
        {
            SetupAccelerometer(appAnaliticsService);
            SetupGyroscope(appAnaliticsService);
            SetupMagnetometer(appAnaliticsService);
            SetupOrientationSenSor(appAnaliticsService);
            SetupCrashes(crashesService);
            SetupAppActions(appAnaliticsService);
        }

        private void SetupAppActions(IAppAnaliticsService appAnaliticsService)
        {
            AppActions.OnAppAction += AppActions_OnAppAction;
        }

        private void AppActions_OnAppAction(object sender, AppActionEventArgs e)
        {
        }

        private void SetupCrashes(ICrashesService crashesService)
        {

        }

        private void SetupOrientationSenSor(IAppAnaliticsService appAnaliticsService)
        {
            // When the sensor is already running, the whole block is skipped, so this instance
            // neither subscribes nor reports events for it.
            if (!OrientationSensor.IsMonitoring)
            {
                // Every reading triggers a TrackEvent call, so at SensorSpeed.UI a steady stream
                // of identical events is sent while the sensor runs.
                Events.OrientationSensorReadingChanged.Subscribe(data =>
                { 
                    appAnaliticsService.TrackEvent(AppDataManager.NotificationKeys.OrientationSesnorChanged.ToString());
                });

                // Subscribing before Start puts the handler in place for the first reading. On
                // devices without the sensor, Start throws FeatureNotSupportedException; the
                // exception is swallowed, so construction continues with the remaining setups.
                try
                {
                    OrientationSensor.Start(SensorSpeed.UI);
                }
                catch (FeatureNotSupportedException)
                {
                }
            }
        }

        private void SetupMagnetometer(IAppAnaliticsService appAnaliticsService)
        {
            if (!Magnetometer.IsMonitoring)
            {
                Events.CompassReadingChanged.Subscribe(data =>
                {
                    appAnaliticsService.TrackEvent(AppDataManager.NotificationKeys.CompassChanged.ToString());
                });

                try
                {
                    Compass.Start(SensorSpeed.UI);
                }
                catch (FeatureNotSupportedException)
                {
                }
            }
        }

        private void SetupGyroscope(IAppAnaliticsService appAnaliticsService)
        {
            if (!Gyroscope.IsMonitoring)
            {
                Events.GyroscopeReadingChanged.Subscribe(data =>
                {
                    appAnaliticsService.TrackEvent(AppDataManager.NotificationKeys.GyroscopeChanged.ToString());
                });

                try
                {
                    Gyroscope.Start(SensorSpeed.UI);
                }
                catch (FeatureNotSupportedException)
                {
                }
            }
        }

        /// <summary>
        /// This method only subscribes. Shake events arrive only while the accelerometer is
        /// running, and with no IsMonitoring guard here, each construction adds another handler.
        /// </summary>
        private void SetupAccelerometer(IAppAnaliticsService appAnaliticsService)
        {
            Events.AccelerometerShakeDetected.Subscribe(_ =>
                {
                    appAnaliticsService.TrackEvent(AppDataManager.NotificationKeys.AccelerometerShakeDetected.ToString());
                });
        }
    }
}
