/*
 * Tests the flyout menu for each role and the once-a-day offer of a newer release. The menu tests
 * log in, wait for the menu items and tap rows found by their command. The release test starts
 * only the backend and sets an older version before launching. It launches twice and restores the
 * shared AppInfo version in the finally block.
 */
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using DriverApp.Resources.Localization;
using DriverApp.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace DriverApp.Tests
{
    public class MenuTests
    {
        [Fact]
        public async Task ADriversMenuOpensThePlanningTheCompletedAssignmentsAndTheSettings()
        {
            await using var app = await AppHost.Start();
            await Ui.LogIn("jan", "Jan123!");
            await AppHost.WaitFor<PlanningPage>();
            var menu = Ui.Flyout.ViewModel;
            // Menu items arrive after the planning page appears, so the count is polled before the
            // titles are compared.
            await Ui.Eventually(() => Task.FromResult(menu.MenuItems.Count == 3));

            Assert.Equal(new[] { AppResource.planning_title, AppResource.completed_assignments_title, AppResource.settings_title }, menu.MenuItems.Select(x => x.Title));

            Ui.MenuRow(menu.OpenCompletedAssignments).Tap();
            await AppHost.WaitFor<CompletedAssignmentsPage>();
            Ui.MenuRow(menu.OpenSettings).Tap();
            await AppHost.WaitFor<SettingsPage>();
            ((NavigationPage)Application.Current.MainPage).CurrentPage.SendBackButtonPressed();
            Ui.MenuRow(menu.OpenPlanning).Tap();
            await AppHost.WaitFor<PlanningPage>();
            // Choosing a menu row also closes the flyout.
            Assert.False(Ui.Flyout.IsPresented);
        }

        [Fact]
        public async Task ADispatchersMenuHasTheNightPlanningAndTheSettings()
        {
            await using var app = await AppHost.Start();
            await Ui.LogIn("nadia", "Nadia123!");
            await AppHost.WaitFor<NightPlanningPage>();
            var menu = Ui.Flyout.ViewModel;

            await Ui.Eventually(() => Task.FromResult(menu.MenuItems.Select(x => x.Title).SequenceEqual(new[] { AppResource.night_planning_title, AppResource.settings_title })));
            Ui.MenuRow(menu.OpenNightPlanning).Tap();
            await AppHost.WaitFor<NightPlanningPage>();
        }

        [Fact]
        public async Task ANewerReleaseIsOfferedOnceADay()
        {
            await using var app = await AppHost.StartBackend();
            // Set before Launch so the version check sees the older version.
            AppInfo.VersionString = "2023.11.02.01";
            try
            {
                await app.Launch();
                var shown = UserDialogs.Shown.Count;
                // Answers yes to the update prompt, and the store listing is then opened.
                UserDialogs.ConfirmAnswers.Enqueue(true);
                await Ui.LogIn("jan", "Jan123!");
                await AppHost.WaitFor<PlanningPage>();

                await Ui.Eventually(() => Task.FromResult(UserDialogs.Shown.Skip(shown).Any(d => d.Message == AppResource.general_version_invalid_dialog_description)));
                await Ui.Eventually(() => Task.FromResult(Launcher.OpenedUris.Contains("https://play.google.com/store/apps/details?id=nl.zalrizo.driverapp")));

                shown = UserDialogs.Shown.Count;
                // On a second launch the same day no prompt is expected. The half-second delay
                // gives a check time to run before the test asserts that none appeared.
                await app.Launch();
                await Task.Delay(500);
                Assert.DoesNotContain(UserDialogs.Shown.Skip(shown), d => d.Message == AppResource.general_version_invalid_dialog_description);
            }
            finally
            {
                AppInfo.VersionString = "1.0.0.0";
            }
        }
    }
}
