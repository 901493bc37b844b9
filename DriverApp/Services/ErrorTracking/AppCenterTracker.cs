/*
 * Error tracker that passes each exception and its optional properties straight to App Center
 * Crashes. The alias names the Crashes class inside the namespace of the same name.
 */
using System;
using System.Collections.Generic;
using AppCenterCrashes = Microsoft.AppCenter.Crashes.Crashes;

namespace DriverApp.Services.ErrorTracking
{
    public class AppCenterTracker : IErrorTracker
    {
        public void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            AppCenterCrashes.TrackError(exception, properties);
        }
    }
}
