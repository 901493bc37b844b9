/*
 * Tests push notifications, geofencing and the settings page on Android. Pushes go straight into
 * the app's Firebase messaging service as data dictionaries. Receive checks that exactly one
 * notification was posted. Tap replays that notification's intent into the running activity, and a
 * cold start passes it to Launch instead. The geofence tests put an activity en route through its
 * detail page's status command, then check that the tagged notification, the foreground service
 * and the GPS listener start and stop. The settings tests read the backend's state as JSON.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Android.App;
using Android.Content;
using Android.Service.Notification;
using DriverApp.Domain;
using DriverApp.Droid.Helpers;
using DriverApp.Droid.Services;
using DriverApp.Models.Notification;
using DriverApp.Models.PlanningPage;
using DriverApp.Resources.Localization;
using DriverApp.Services;
using DriverApp.Services.Interfaces;
using DriverApp.Views;
using Firebase.Messaging;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace DriverApp.Tests
{
    public class PushTests
    {
        [Fact]
        public async Task APushPostsANotificationReloadsThePlanningAndItsTapOpensTheActivity()
        {
            await using var app = await AppHost.Start();
            var planning = await Ui.LogInToPlanning();
            // The original token must be registered first, then the renewed one passed to
            // OnNewToken must also appear for the user.
            await Ui.Eventually(async () => DeviceTokens(await app.BackendState()).Contains(FirebaseMessaging.Instance.Token));
            new DriverAppFirebaseService().OnNewToken("renewed-device-token");
            await Ui.Eventually(async () => DeviceTokens(await app.BackendState()).Contains("renewed-device-token"));
            var activity = Activity(Ui.Card(planning, a => a.ActivityType == JobActivityType.Load));
            var reloads = 0;
            // Counts emissions of Reload so the reload caused by the push can be awaited.
            using var reloaded = planning.ViewModel.Reload.Subscribe(_ => reloads++);

            // Uses the ids of an existing Load card, so the later tap opens a real activity.
            var notification = Receive(("notification.type", "JobAssigned"), ("activity.id", activity.ActivityId.ToString()), ("order.id", activity.OrderId.ToString()),
                ("activity.type", "Load"), ("job.type", "Salvage"), ("location.info", "Utrecht"), ("vehicle.info", "AB-123-C"));

            Assert.Equal("nl.zalrizo.driverapp.DefaultChannel", notification.ChannelId);
            // The title is the localized job type plus the location info: with job.type Salvage
            // and location.info Utrecht, it is planning_jobtype_salvage followed by " Utrecht".
            Assert.Equal(AppResource.planning_jobtype_salvage + " Utrecht", notification.ContentTitle);
            Assert.Equal("AB-123-C", notification.ContentText);
            await Ui.Eventually(() => Task.FromResult(reloads > 0));
            // Waits for the rebuilt list before tapping.
            await Ui.Loaded(planning);

            Tap(app, notification);
            var detail = await AppHost.WaitFor<PlanningDetailPage>();
            Assert.Equal(activity.ActivityId, detail.ViewModel.Parameter.ActivityId);
        }

        [Fact]
        public async Task EachNotificationOpensItsPageWhileRunningOrFromAColdStart()
        {
            await using var app = await AppHost.Start();
            // This account's planning has a single card, and the last push below targets it.
            var planning = await Ui.LogInToPlanning("karin", "Karin123!");
            var activity = Activity(Ui.Cards(planning).Single());

            Tap(app, Receive(("notification.type", "ImJobAssigned"), ("activity.id", Im.ToString()), ("location.info", "A2 Li 52,0")));
            Assert.Equal(Im, (await AppHost.WaitFor<PlanningIMDetailPage>()).ViewModel.Parameter.ActivityId);
            // The order and job ids here are random; the night-mode push must still open night
            // planning, and the unassigned push must return to the planning.
            Tap(app, Receive(("notification.type", "NightModeNewOrder"), ("order.id", Guid.NewGuid().ToString())));
            await AppHost.WaitFor<NightPlanningPage>();
            Tap(app, Receive(("notification.type", "JobUnassigned"), ("job.id", Guid.NewGuid().ToString()), ("job.type", "Salvage")));
            await AppHost.WaitFor<PlanningPage>();

            // A priority test push goes to the priority channel and has no content intent, so
            // tapping it opens nothing.
            var test = Receive(("notification.type", "TestPushNotification"), ("notification.priority", "true"));
            Assert.Equal("nl.zalrizo.driverapp.PriorityChannel", test.ChannelId);
            Assert.Null(test.ContentIntent);
            var posted = Manager.Posted.Count;
            // A push with an unknown notification type posts nothing.
            new DriverAppFirebaseService().OnMessageReceived(new RemoteMessage(new Dictionary<string, string> { ["notification.type"] = "SomethingNew" }));
            Assert.Equal(posted, Manager.Posted.Count);

            var notification = Receive(("notification.type", "JobAssigned"), ("activity.id", activity.ActivityId.ToString()), ("order.id", activity.OrderId.ToString()),
                ("activity.type", activity.ActivityType.ToString()), ("job.type", "Salvage"));
            // Pausing, stopping and destroying the activity means the notification's intent can
            // only be handled by a fresh launch.
            app.Activity.PerformPause();
            app.Activity.PerformStop();
            app.Activity.PerformDestroy();
            notification.ContentIntent.Send();
            // The intent that Send started is turned into a notification action and given to a new
            // launch, as a cold start would do.
            await app.Launch(IntentHelper.TryGetNotificationAction(Context.StartedActivities.Last()));
            Assert.Equal(activity.ActivityId, (await AppHost.WaitFor<PlanningDetailPage>()).ViewModel.Parameter.ActivityId);
        }

        [Fact]
        public async Task AfterEnRouteAFixWithinTheActivityLocationReportsArrivedAndEndsTheForegroundService()
        {
            await using var app = await AppHost.Start();
            await EnRoute(Load);
            var geofence = await DispatchUi.Eventually(() => GeofenceNotification(Load));
            // The geofence notification has the en-route title, and its text names the vehicle's
            // make and model.
            Assert.Equal(AppResource.notification_enroute, geofence.Notification.ContentTitle);
            Assert.Contains("Volkswagen Golf", geofence.Notification.ContentText);
            Assert.True(GeofenceService?.IsForeground);
            await Ui.Eventually(() => Task.FromResult(CrossGeolocator.Current.IsListening));

            // Only one arrived message may exist and its latitude must be 52.0909, so only the
            // second fix may trigger the arrival.
            CrossGeolocator.Current.Report(new Position(52.1, 5.13));
            CrossGeolocator.Current.Report(new Position(52.0909, 5.1215));

            await Ui.Eventually(async () => (string)(await app.BackendState())["activities"].Single(x => (Guid)x["id"] == Load)["status"] == "Arrived");
            var arrived = (await app.BackendState())["messages"].Single(x => (string)x["report"] == "arrived")["body"];
            // The arrived report must say the geofence triggered it.
            Assert.True((bool)arrived["payLoad"]["isTriggeredByGeofence"]);
            Assert.Equal(52.0909, (double)arrived.SelectToken("$..latitude"));
            // Arrival removes the geofence notification and stops the foreground service.
            await Ui.Eventually(() => Task.FromResult(GeofenceNotification(Load) == null && GeofenceService == null));
        }

        [Fact]
        public async Task LoggingOutAfterEnRouteEndsTheGeofenceTheForegroundServiceAndTheGps()
        {
            await using var app = await AppHost.Start();
            var detail = await EnRoute(Load);
            await DispatchUi.Eventually(() => GeofenceNotification(Load));
            await Ui.Eventually(() => Task.FromResult(CrossGeolocator.Current.IsListening && GeofenceService != null));

            detail.SendBackButtonPressed();
            await AppHost.WaitFor<PlanningPage>();
            // Answers yes to the logout confirmation.
            UserDialogs.ConfirmAnswers.Enqueue(true);
            Ui.MenuRow(Ui.Flyout.ViewModel.Logout).Tap();

            await AppHost.WaitFor<LoginPage>();
            // Logout must remove the notification, stop the service and stop the GPS.
            await Ui.Eventually(() => Task.FromResult(GeofenceNotification(Load) == null && GeofenceService == null && !CrossGeolocator.Current.IsListening));
        }

        [Fact]
        public async Task WithoutLocationPermissionAnImGeofenceIsShownOpensItsActivityAndEndsWhenTheActivityLeavesThePlanning()
        {
            await using var app = await AppHost.Start();
            var shown = DispatchUi.Dialogs.Count;
            // Resets the seen flag so the background-location explanation can show, and denies
            // both location permissions.
            Preferences.Set("has_seen_background_location_permission_dialog", false);
            Permissions.Statuses[typeof(Permissions.LocationAlways)] = PermissionStatus.Denied;
            Permissions.Statuses[typeof(Permissions.LocationWhenInUse)] = PermissionStatus.Denied;
            try
            {
                var detail = await EnRoute(Im);
                var geofence = await DispatchUi.Eventually(() => GeofenceNotification(Im));
                Assert.Contains("VX-321-B", geofence.Notification.ContentText);
                // The explanation appears exactly once, and the GPS does not start without
                // permission.
                Assert.Single(DispatchUi.Dialogs.Skip(shown), x => x.Message == AppResource.permission_dialog_background_location);
                Assert.False(CrossGeolocator.Current.IsListening);

                detail.SendBackButtonPressed();
                await AppHost.WaitFor<PlanningPage>();
                // Tapping the geofence notification from the planning opens the IM activity.
                geofence.Notification.ContentIntent.Send();
                app.Activity.PerformNewIntent(Context.StartedActivities.Last());
                var im = await AppHost.WaitFor<PlanningIMDetailPage>();
                Assert.Equal(Im, im.ViewModel.Parameter.ActivityId);
                im.SendBackButtonPressed();
                var planning = await AppHost.WaitFor<PlanningPage>();
                await Ui.Eventually(() => Task.FromResult(!planning.ViewModel.IsLoading));

                // An empty-ride report takes the IM activity off the planning. The refresh then
                // ends the geofence without any arrived report being sent.
                Assert.True(await app.Get<IDriverService>().SendImOrderIsEmptyRide(new Guid("1e000000-0000-4000-8000-000000000001"), Im, "Voertuig al weg", null));
                app.Get<INotificationNotifier>().OnNotificationReceived(new RefreshPlanningNotificationData());
                await Ui.Eventually(() => Task.FromResult(GeofenceNotification(Im) == null && GeofenceService == null));
                Assert.DoesNotContain((await app.BackendState())["messages"], x => (string)x["report"] == "arrived");
            }
            finally
            {
                // Permission statuses are static, so they are cleared for later tests.
                Permissions.Statuses.Clear();
            }
        }

        [Fact]
        public async Task SettingsKeepTheNavigationChoiceShareTheLogFileAndSendTestPushes()
        {
            await using var app = await AppHost.Start();
            await Ui.LogInToPlanning();
            var page = await OpenSettings();
            var defaultNavigation = page.Descendants<Switch>().Single();
            // Flips the switch from its current state, so the test works whichever way it starts.
            var useDefault = !defaultNavigation.IsToggled;
            defaultNavigation.IsToggled = useDefault;
            page.SendBackButtonPressed();
            page = await OpenSettings();
            // After reopening, both the switch and the settings service must show the stored
            // choice.
            Assert.Equal(useDefault, page.Descendants<Switch>().Single().IsToggled);
            Assert.Equal(useDefault, app.Get<ISettingsService>().DefaultNativeMap);
            // Puts the original choice back.
            page.Descendants<Switch>().Single().IsToggled = !useDefault;

            var shared = Share.Requests.Count;
            page.Descendants<StackLayout>().Single(x => TouchEffect.GetCommand(x) == page.ViewModel.ShareLogfile).Tap();
            await Ui.Eventually(() => Task.FromResult(Share.Requests.Count > shared));
            using (var zip = ZipFile.OpenRead(Share.Requests.Last().File.FullPath))
            {
                Assert.Contains(zip.Entries, x => x.Name.StartsWith("ao"));
            }

            // Counts the toasts already shown, so only new ones are compared.
            var toasts = DispatchUi.Dialogs.Count(x => x.Message == AppResource.settings_push_notification_sent);
            page.Descendants<Button>().Single(x => x.Command == page.ViewModel.SendTestPushNotificationPriority).Tap();
            page.Descendants<Button>().Single(x => x.Command == page.ViewModel.SendTestPushNotificationDefault).Tap();
            await Ui.Eventually(async () => (await app.BackendState())["pushTests"].Count() == 2);
            var tests = (await app.BackendState())["pushTests"].ToList();
            // One priority test and one default test must be recorded. They are sorted with true
            // first, because the backend may list them in either order.
            Assert.Equal(new[] { true, false }, tests.Select(x => (bool)x["isPriority"]).OrderByDescending(x => x));
            Assert.All(tests, x => Assert.Contains(FirebaseMessaging.Instance.Token, x["deviceTokens"].Select(t => (string)t)));
            await Ui.Eventually(() => Task.FromResult(DispatchUi.Dialogs.Count(x => x.Kind == DialogKind.Toast && x.Message == AppResource.settings_push_notification_sent) == toasts + 2));
        }

        [Fact]
        public async Task SharingTheLogWithoutLogFilesGivesAnAlert()
        {
            await using var app = await AppHost.Start();
            var package = AppInfo.PackageName;
            // With the .nologs package name the share must show the not-found alert and make no
            // share request.
            AppInfo.PackageName = package + ".nologs";
            try
            {
                // Launches again so the app runs with the changed package name.
                await app.Launch();
                await Ui.LogInToPlanning();
                var page = await OpenSettings();
                var shared = Share.Requests.Count;
                var shown = DispatchUi.Dialogs.Count;

                page.Descendants<StackLayout>().Single(x => TouchEffect.GetCommand(x) == page.ViewModel.ShareLogfile).Tap();

                await Ui.Eventually(() => Task.FromResult(DispatchUi.Dialogs.Skip(shown).Any(x => x.Message == AppResource.settings_logfile_not_found)));
                Assert.Equal(shared, Share.Requests.Count);
            }
            finally
            {
                AppInfo.PackageName = package;
            }
        }

        /// <summary>
        /// Activity ids that the seeded planning must contain; EnRoute finds their cards by these
        /// ids.
        /// </summary>
        private static readonly Guid Load = new Guid("aaaaaaaa-0000-4000-8000-000000000001");

        private static readonly Guid Im = new Guid("aaaaaaaa-0000-4000-8000-000000000005");

        /// <summary>
        /// Null while no geofence service runs; throws if more than one is running.
        /// </summary>
        private static GeofenceForegroundService GeofenceService => Service.Running.OfType<GeofenceForegroundService>().SingleOrDefault();

        /// <summary>
        /// Each geofence notification is tagged with a fixed prefix plus its activity id.
        /// </summary>
        private static StatusBarNotification GeofenceNotification(Guid activityId)
            => Manager.GetActiveNotifications().SingleOrDefault(x => x.Tag == "nl.zalrizo.driverapp.geofence/" + activityId);

        // Jan opens the activity (or IM activity) and reports "en route" through the status button's command, on a GPS that starts idle.
        private static async Task<Page> EnRoute(Guid activityId)
        {
            // Stops the GPS first, so each test can see it start again.
            if (CrossGeolocator.Current.IsListening)
            {
                await CrossGeolocator.Current.StopListeningAsync();
            }

            var planning = await Ui.LogInToPlanning();
            // Finds the card whose touch targets carry that activity as their command parameter.
            Ui.Open(await DispatchUi.Eventually(() => Ui.Cards(planning).FirstOrDefault(x => x.Descendants<VisualElement>().Any(e =>
                (TouchEffect.GetCommandParameter(e) as PlanningActivityCardListItem)?.DriverActivity.ActivityId == activityId))));
            // Either detail page may open, depending on the activity.
            var page = await AppHost.WaitFor<Page>(x => x is PlanningDetailPage || x is PlanningIMDetailPage);
            if (page is PlanningDetailPage detail)
            {
                // The status command moves Assigned to Enroute, so it waits for the details and
                // the Assigned status first.
                await Ui.Eventually(() => Task.FromResult(detail.ViewModel.Details != null && detail.ViewModel.CurrentStatus == ActivityStatus.Assigned));
                await detail.ViewModel.StatusChange.Execute();
                Assert.Equal(ActivityStatus.Enroute, detail.ViewModel.CurrentStatus);
            }
            else
            {
                var im = (PlanningIMDetailPage)page;
                await Ui.Eventually(() => Task.FromResult(im.ViewModel.Details != null && im.ViewModel.CurrentStatus == ActivityStatus.Assigned));
                await im.ViewModel.StatusChange.Execute();
                Assert.Equal(ActivityStatus.Enroute, im.ViewModel.CurrentStatus);
            }

            return page;
        }

        private static async Task<SettingsPage> OpenSettings()
        {
            Ui.MenuRow(Ui.Flyout.ViewModel.OpenSettings).Tap();
            return await AppHost.WaitFor<SettingsPage>();
        }

        private static IEnumerable<string> DeviceTokens(Newtonsoft.Json.Linq.JObject state)
            => state["users"].Single(u => (string)u["username"] == "jan")["deviceTokens"].Select(t => (string)t);

        private static NotificationManager Manager => (NotificationManager)Android.App.Application.Context.GetSystemService(Context.NotificationService);

        private static DriverActivity Activity(View card) => ((PlanningActivityCardListItem)card.BindingContext).DriverActivity;

        // A message from Firebase, as the device hands it to the app's messaging service; returns the notification it posts.
        private static Notification Receive(params (string Key, string Value)[] data)
        {
            // Requiring exactly one new notification ensures Posted.Last is the one this message
            // caused.
            var posted = Manager.Posted.Count;
            new DriverAppFirebaseService().OnMessageReceived(new RemoteMessage(data.ToDictionary(x => x.Key, x => x.Value)));
            Assert.Equal(posted + 1, Manager.Posted.Count);
            return Manager.Posted.Last().Notification;
        }

        // A tap on the notification while the app runs: Android hands its intent to the running activity.
        private static void Tap(AppHost app, Notification notification)
        {
            // Send records the intent as a started activity; PerformNewIntent then gives it to the
            // running activity.
            notification.ContentIntent.Send();
            app.Activity.PerformNewIntent(Context.StartedActivities.Last());
        }
    }
}
