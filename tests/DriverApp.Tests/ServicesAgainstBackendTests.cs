/*
 * Runs the app's service layer against a live backend server that each test starts, wired through
 * the app's own dependency-injection registration. Each test builds a fresh provider with
 * Provider, logs in and then drives IDriverService. Session state stays in that provider's
 * in-memory caches and never crosses tests. The tests cover login with reading the schedule, a
 * status report that changes an activity's status, and a token refresh followed by a refused
 * refresh.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Akavache;
using Backend;
using DriverApp.Domain;
using DriverApp.Services;
using DriverApp.Services.Api;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace DriverApp.Tests
{
    public class ServicesAgainstBackendTests
    {
        [Fact]
        public async Task ADriverLogsInAndReadsTheScheduleOfTheDay()
        {
            await using var backend = await BackendServer.StartAsync(0);
            var provider = Provider(backend);
            var auth = provider.GetRequiredService<IAuthenticationService>();

            // A wrong password must return false instead of throwing, and only then does the
            // correct one succeed.
            Assert.False(await auth.Login("jan", "wrong"));
            Assert.True(await auth.Login("jan", "Jan123!"));
            Assert.True((await auth.GetCurrentUser()).Principal.IsInRole("DriverAppUser"));

            var planning = await provider.GetRequiredService<IDriverService>().GetSchedule(true);

            Assert.NotEmpty(planning.TowingOrders);
            Assert.All(planning.TowingOrders, order => Assert.NotEmpty(order.Activities));
            Assert.NotEmpty(planning.StandbyShifts);
        }

        [Fact]
        public async Task AStatusReportChangesWhatTheActivityReturns()
        {
            await using var backend = await BackendServer.StartAsync(0);
            var provider = Provider(backend);
            Assert.True(await provider.GetRequiredService<IAuthenticationService>().Login("jan", "Jan123!"));
            var driverService = provider.GetRequiredService<IDriverService>();
            var activity = (await driverService.GetSchedule(true)).TowingOrders.SelectMany(x => x.Activities).First(x => x.ActivityType == JobActivityType.Load);
            var before = await driverService.GetActivityDetails(activity.ActivityId, true);

            // The report passes the activity's own order id, id and type; the destination's
            // vehicle location becomes null when the details have no destination.
            Assert.True(await driverService.ReportEnroute(activity.OrderId, activity.ActivityId, null, false, before.Destination?.VehicleLocation, null, null, null, false, activity.ActivityType));

            Assert.Equal(ActivityStatus.Assigned, before.Status);
            Assert.Equal(ActivityStatus.Enroute, (await driverService.GetActivityDetails(activity.ActivityId, true)).Status);
            // An unknown activity id yields null, not an exception.
            Assert.Null(await driverService.GetActivityDetails(Guid.NewGuid(), true));
        }

        [Fact]
        public async Task AnExpiredTokenIsRefreshedOnceAndARefusedRefreshEndsTheSession()
        {
            // The two waits below are sized to these lifetimes. The first one passes the
            // access-token lifetime, so the next call must refresh. The second one passes the
            // refresh lifetime, so the refresh is refused.
            await using var backend = await BackendServer.StartAsync(0, new BackendOptions { TokenLifetime = 4, RefreshLifetime = 9 });
            var provider = Provider(backend);
            var auth = provider.GetRequiredService<IAuthenticationService>();
            var expired = 0;
            using var subscription = auth.Events.TokenExpired.Subscribe(_ => expired++);
            Assert.True(await auth.Login("jan", "Jan123!"));
            var first = (await auth.GetAuthToken()).AccessToken;
            var driverService = provider.GetRequiredService<IDriverService>();

            await Task.Delay(4500);
            Assert.NotNull(await driverService.GetSchedule(true));
            // The silent refresh must have issued a different access token without raising
            // TokenExpired.
            Assert.NotEqual(first, (await auth.GetAuthToken()).AccessToken);
            Assert.Equal(0, expired);

            await Task.Delay(9500);
            // The refused refresh makes the call fail with ApiException and raises TokenExpired
            // exactly once.
            await Assert.ThrowsAsync<ApiException>(() => driverService.GetSchedule(true));
            Assert.Equal(1, expired);
        }

        internal static ServiceProvider Provider(BackendServer backend)
        {
            var services = new ServiceCollection();
            services.AddLogging();
            services.AddSingleton(Services.Telemetry);
            // Fresh in-memory caches for each provider keep tokens and cached data from one test
            // out of the next.
            services.AddSingleton<IBlobCache>(new InMemoryBlobCache());
            services.AddSingleton<ISecureBlobCache>(new InMemoryBlobCache());
            services.AddDriverAppServices();
            // Registered after AddDriverAppServices; when a service type has several
            // registrations, resolving it returns the last one, so this registration takes effect.
            services.AddSingleton<IAuthenticationService, AuthenticationService>();
            services.AddHttpClient<ApiClientOptions>(c => c.BaseAddress = new Uri(backend.BaseUrl));
            return services.BuildServiceProvider();
        }
    }
}
