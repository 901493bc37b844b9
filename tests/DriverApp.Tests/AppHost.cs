/*
 * Starts a server and the app's Android main activity against it, and later tears both down.
 * StartBackend points the app's three API addresses at the server's base URL through environment
 * variables, and swaps both caches for new in-memory ones. Start then launches the activity and
 * calls DeleteApiToken. Tests find every page through WaitFor, which polls ShownPage until a page
 * of the wanted type appears. Environment variables and caches are process-wide, so hosts must not
 * overlap; the assembly runs its tests one at a time.
 */
using System;
using System.Threading.Tasks;
using Akavache;
using Backend;
using DriverApp.Droid;
using DriverApp.Droid.Helpers;
using DriverApp.Models.Notification;
using DriverApp.Services;
using DriverApp.Setup;
using Xamarin.Forms;
using Application = Android.App.Application;

namespace DriverApp.Tests
{
    // Starts the back-end stand-in and the app the way Android does, on fresh device caches.
    internal sealed class AppHost : IAsyncDisposable
    {
        private AppHost(BackendServer backend)
        {
            Backend = backend;
        }

        public BackendServer Backend { get; }

        public MainActivity Activity { get; private set; }

        public static async Task<AppHost> StartBackend(BackendOptions options = null)
        {
            var backend = await BackendServer.StartAsync(0, options);
            Environment.SetEnvironmentVariable("DRIVERAPP_API_URL", backend.BaseUrl);
            Environment.SetEnvironmentVariable("DRIVERAPP_APPCENTER_API_URL", backend.BaseUrl);
            Environment.SetEnvironmentVariable("DRIVERAPP_GOOGLE_MAPS_API_URL", backend.BaseUrl);
            BlobCache.LocalMachine = new InMemoryBlobCache();
            BlobCache.Secure = new InMemoryBlobCache();
            return new AppHost(backend);
        }

        public static async Task<AppHost> Start(BackendOptions options = null)
        {
            var host = await StartBackend(options);
            await host.Launch();
            await host.Get<IAuthenticationService>().DeleteApiToken();
            return host;
        }

        public async Task<Page> Launch(INotificationAction notification = null)
        {
            // An app started earlier in this process has ended: its geofencing no longer hears the shared driver-service events.
            (DependencyInjectionService.TryGet<DriverApp.Services.Interfaces.IGeofencingService>() as IDisposable)?.Dispose();
            // A notification action becomes the launch intent, so a test can start the app as if
            // it were opened from that notification.
            Activity = new MainActivity { Intent = IntentHelper.TryCreateIntentForAction(Application.Context, notification) };
            // The lifecycle calls follow Android's order: create, start, resume.
            Activity.PerformCreate(null);
            Activity.PerformStart();
            Activity.PerformResume();
            // The launch counts as done once a page other than a plain ContentPage is shown.
            return await WaitFor<Page>(page => page.GetType() != typeof(ContentPage));
        }

        public T Get<T>() => DependencyInjectionService.Get<T>();

        // The page on top of the navigation: a tab stands for its tabbed page.
        public static Page ShownPage
        {
            get
            {
                var page = global::Launch.Program.ShownPage(Xamarin.Forms.Application.Current.MainPage);
                // When the page on top is a tab, its parent tabbed page is returned, so tests wait
                // for the tabbed page, such as PlanningDetailPage, rather than for one of its
                // tabs.
                return page?.Parent as TabbedPage ?? page;
            }
        }

        public static async Task<T> WaitFor<T>(Func<T, bool> condition = null)
            where T : Page
        {
            // Each wait gives up after 20 seconds and checks every 20 ms, which comes to about a
            // thousand checks at most.
            var until = DateTime.UtcNow.AddSeconds(20);
            while (DateTime.UtcNow < until)
            {
                if (ShownPage is T page && (condition == null || condition(page)))
                {
                    return page;
                }

                await Task.Delay(20);
            }

            // The message names both the expected and the shown page type.
            throw new TimeoutException($"Expected {typeof(T).Name}, the app shows {ShownPage?.GetType().Name}.");
        }

        public async ValueTask DisposeAsync()
        {
            // The token is deleted while the app is still running. The activity is then paused,
            // stopped and destroyed in the reverse order of its launch, and the server is stopped
            // last.
            await Get<IAuthenticationService>().DeleteApiToken();
            Activity?.PerformPause();
            Activity?.PerformStop();
            Activity?.PerformDestroy();
            await Backend.DisposeAsync();
        }
    }
}
