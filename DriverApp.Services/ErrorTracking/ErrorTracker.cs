/*
 * Provides a static, settable error sink: TrackError forwards to whatever IErrorTracker is in
 * Current, and drops the report while Current is null.
 */
using System;
using System.Collections.Generic;

namespace DriverApp.Services.ErrorTracking
{
    public interface IErrorTracker
    {
        void TrackError(Exception exception, IDictionary<string, string> properties = null);
    }

    public static class ErrorTracker
    {
        public static IErrorTracker Current { get; set; }

        public static void TrackError(Exception exception, Dictionary<string, string> properties = null)
        {
            Current?.TrackError(exception, properties);
        }
    }
}
