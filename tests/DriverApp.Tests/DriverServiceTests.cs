/*
 * Tests the driver service against a recording HTTP handler instead of a backend. Each test builds
 * a fresh service collection with the app's registrations, in-memory caches and an authentication
 * service fed by a fake token client, then logs in. It calls a report method and checks the
 * captured method, path and body of each request. The handler answers every request with 200 and
 * an empty JSON object and appends to a list shared with the test, so the list is in the order the
 * requests were sent.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Akavache;
using DriverApp.Domain;
using DriverApp.Services;
using DriverApp.Services.Api;
using DriverApp.Services.Api.Dto;
using DriverApp.Services.Events;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Plugin.Geolocator.Abstractions;
using Xamarin.Essentials;
using Xunit;
using NetworkAccess = Xamarin.Essentials.NetworkAccess;

namespace DriverApp.Tests
{
    public class DriverServiceTests
    {
        [Fact]
        public async Task AStatusReportSendsTheDriversEnvelopeAndAnnouncesTheTrip()
        {
            var driverId = Guid.NewGuid();
            var (driverService, requests) = await CreateDriverService(driverId);
            var orderId = Guid.NewGuid();
            var activityId = Guid.NewGuid();
            ReportedEnrouteEvent reported = null;
            // Disposed when the test ends, so the handler does not outlive it.
            using var subscription = driverService.Events.ReportedEnroute.Subscribe(e => reported = e);

            var sent = await driverService.ReportEnroute(orderId, activityId, new Position(52.1, 5.2), false, new VehicleLocation { Name = "Depot" }, "AB-123-C", "VW", "Golf", false, JobActivityType.Load);

            Assert.True(sent);
            // Login goes through the token client, not this handler, so the report is the first
            // recorded request.
            var (method, path, body) = requests[0];
            Assert.Equal("POST", method);
            Assert.Equal($"/api/driver/{activityId}/enroutedriverreport", path);
            var envelope = JObject.Parse(body);
            Assert.Equal(orderId, envelope["orderId"].ToObject<Guid>());
            Assert.Equal(driverId, envelope["driverId"].ToObject<Guid>());
            Assert.Equal(activityId, envelope["payLoad"]["activityId"].ToObject<Guid>());
            // The latitude 52.1 is the one passed in the Position, which shows the device location
            // comes from the call's argument.
            Assert.Equal(52.1, envelope["deviceLocation"]["latitude"].Value<double>());
            Assert.False(string.IsNullOrEmpty(envelope["messageId"].Value<string>()));
            Assert.Equal(("GET", $"/api/driver/activities/{activityId}"), (requests[1].Method, requests[1].Path));
            Assert.Equal(activityId, reported.ActivityId);
            Assert.Equal("AB-123-C", reported.LicensePlate);
        }

        [Fact]
        public async Task NoReportLeavesTheDeviceWithoutAConnection()
        {
            var (driverService, requests) = await CreateDriverService(Guid.NewGuid());
            Connectivity.NetworkAccess = NetworkAccess.None;
            try
            {
                Assert.False(await driverService.ReportArrived(Guid.NewGuid(), Guid.NewGuid(), null, false, false));
                Assert.Empty(requests);
            }
            finally
            {
                Connectivity.NetworkAccess = NetworkAccess.Internet;
            }
        }

        private static async Task<(IDriverService, List<(string Method, string Path, string Body)>)> CreateDriverService(Guid driverId)
        {
            var requests = new List<(string, string, string)>();
            // The token subject is "user-" plus the guid, yet the envelope must carry the bare
            // guid as driverId.
            var auth = Services.CreateAuthenticationService(new AuthenticationServiceTests.TokenClient(AuthenticationServiceTests.Token("user-" + driverId, "Jan", "DriverAppUser")));
            var services = new ServiceCollection();
            services.AddLogging();
            services.AddSingleton(Services.Telemetry);
            // Separate in-memory instances back the plain cache and the secure cache, so they hold
            // separate data.
            services.AddSingleton<IBlobCache>(new InMemoryBlobCache());
            services.AddSingleton<ISecureBlobCache>(new InMemoryBlobCache());
            services.AddDriverAppServices();
            // Registered after AddDriverAppServices, so this instance is the one that resolving
            // IAuthenticationService returns.
            services.AddSingleton<IAuthenticationService>(auth);
            // The typed API client sends through the recording handler, so the test host name is
            // never contacted.
            services.AddHttpClient<ApiClientOptions>(c => c.BaseAddress = new Uri("http://backend.test/"))
                .ConfigurePrimaryHttpMessageHandler(() => new RecordingHandler(requests));
            var provider = services.BuildServiceProvider();

            // Clears any stored token first, so Login starts from a logged-out state.
            await auth.DeleteApiToken();
            await auth.Login("jan", "secret");
            return (provider.GetRequiredService<IDriverService>(), requests);
        }

        private class RecordingHandler : HttpMessageHandler
        {
            private readonly List<(string, string, string)> _requests;

            public RecordingHandler(List<(string, string, string)> requests) => _requests = requests;

            protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                // A GET has no content, so its body is recorded as null.
                var body = request.Content == null ? null : await request.Content.ReadAsStringAsync(cancellationToken);
                _requests.Add((request.Method.Method, request.RequestUri.AbsolutePath, body));
                // The same empty OK response is returned for every request, and that is enough for
                // a report to count as sent.
                return new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent("{}") };
            }
        }
    }
}
