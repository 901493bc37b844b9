/*
 * Writes App Center crash-report progress to the debug output and reports test errors on request.
 * The constructor subscribes to the sending, failed and sent observables; each handler writes a
 * marker line and the report's exception. The two public methods hand a new exception to
 * Crashes.TrackError.
 */
using System;
using System.Reactive.Linq;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;

namespace DriverApp.Services.Crashes
{
    using Events = Microsoft.AppCenter.Crashes.Events;

    public class CrashesService : ICrashesService
    {
        public CrashesService()
        {
            // Subscriptions are made per instance, so every CrashesService constructed adds
            // another set of handlers to the static events.
            Events.CrashesSendingErrorReport.Subscribe(error =>
            {
                var arg = error;

                System.Diagnostics.Debug.WriteLine($">>> APP CENTER SENDING CRASH REPORT");

                System.Diagnostics.Debug.WriteLine($">>> Sending exception： {arg.Report.Exception}");
                // The null-conditional prints an empty type when the report carries no exception.
                System.Diagnostics.Debug.WriteLine($">>> Sending exception type： {arg.Report.Exception?.GetType()}");
            });
            
            Events.CrashesFailedToSendErrorReport.Subscribe(error =>
            {
                var arg = error;

                System.Diagnostics.Debug.WriteLine($">>> APP CENTER FAILED TO SEND CRASH REPORT");

                System.Diagnostics.Debug.WriteLine($">>> Failed exception： {arg.Report.Exception}");
            });

            Events.CrashesSentErrorReport.Subscribe(error =>
            {
                var arg = error;

                System.Diagnostics.Debug.WriteLine($">>> APP CENTER SENT CRASH REPORT");

                System.Diagnostics.Debug.WriteLine($">>> Sent exception： {arg.Report.Exception}");
            });
        }

        public void ThrowMockIosCrash()
        {
            // Nothing is thrown here; TrackError records the exception as a handled error and the
            // app keeps running.
            Microsoft.AppCenter.Crashes.Crashes.TrackError(new SystemException("Test iOS Crash!"));
        }

        public void ThrowMockAndroidCrash()
        {
            Microsoft.AppCenter.Crashes.Crashes.TrackError(new Exception("Test Android Crash!"));
        }
    }
}
