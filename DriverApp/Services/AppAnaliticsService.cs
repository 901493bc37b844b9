/*
 * Sends named events and page views to Application Insights through one TelemetryClient, which the
 * constructor builds from its own configuration rather than a shared one.
 */
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.ApplicationInsights.Extensibility;
using Microsoft.ApplicationInsights.Extensibility.Implementation;
using Microsoft.ApplicationInsights.WindowsServer.TelemetryChannel;

namespace DriverApp.Services
{
    public class AppAnaliticsService : IAppAnaliticsService
    {
        private const string instrumentationKey = "YOUR_INSTRUMENTATION_KEY";

        private readonly TelemetryClient _telemetry;

        public AppAnaliticsService()
        {
            _telemetry = new TelemetryClient(CreateTelemetryConfiguration(instrumentationKey));
        }

        public void TrackEvent(string eventName)
        {
            _telemetry.TrackEvent(new EventTelemetry(eventName));
        }

        public void TrackPage(string pageName)
        {
            _telemetry.TrackPageView(new PageViewTelemetry(pageName));
        }

        /// <summary>
        /// Starts from CreateDefault, applies the key passed in and swaps in a
        /// ServerTelemetryChannel. It then turns on debug tracing and developer mode, which makes
        /// the channel send each item at once instead of batching.
        /// </summary>
        private TelemetryConfiguration CreateTelemetryConfiguration(string instrumentationKey)
        {
            var configuration = TelemetryConfiguration.CreateDefault();
            configuration.InstrumentationKey = instrumentationKey;
            configuration.TelemetryChannel = new ServerTelemetryChannel();

            TelemetryDebugWriter.IsTracingDisabled = false;
            configuration.TelemetryChannel.DeveloperMode = true;

            return configuration;
        }
    }
}
