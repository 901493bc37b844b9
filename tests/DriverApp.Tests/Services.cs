/*
 * Builds one telemetry client on a default TelemetryConfiguration that all tests share, and a
 * factory that wraps a given client in an AuthenticationService with a null logger, two separate
 * in-memory blob caches and a new ConnectivityService.
 */
using Akavache;
using DriverApp.Services;
using DriverApp.Services.Api;
using DriverApp.Services.ErrorTracking;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.Extensibility;
using Microsoft.Extensions.Logging.Abstractions;

namespace DriverApp.Tests
{
    internal static class Services
    {
        public static IDriverAppTelemetryClient Telemetry { get; } = new DriverAppTelemetryClient(new TelemetryClient(new TelemetryConfiguration()));

        public static AuthenticationService CreateAuthenticationService(IAuthenticationClient client)
        {
            return new AuthenticationService(client, NullLogger<AuthenticationService>.Instance, Telemetry, new InMemoryBlobCache(), new InMemoryBlobCache(), new ConnectivityService());
        }
    }
}
