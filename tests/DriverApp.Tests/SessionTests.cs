/*
 * Drives the whole app through its UI to check logout and session expiry. A test logs in and
 * reaches the planning page, then confirms or declines logout, or lets both tokens expire and
 * pulls to refresh. Confirm answers are queued on the UserDialogs fake before the tap that asks
 * for them. Backend state is polled with Ui.Eventually because device-token registration and
 * removal happen asynchronously.
 */
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Backend;
using DriverApp.Resources.Localization;
using DriverApp.Services;
using DriverApp.Views;
using Firebase.Messaging;
using Xamarin.Forms;
using Xunit;

namespace DriverApp.Tests
{
    public class SessionTests
    {
        [Fact]
        public async Task LoggingOutUnregistersTheDeviceForgetsTheTokenAndShowsTheLogin()
        {
            await using var app = await AppHost.Start();
            await Ui.LogIn("jan", "Jan123!");
            await AppHost.WaitFor<PlanningPage>();
            // Waiting until a device token exists means the later check that none remain proves
            // that logout removed it.
            await Ui.Eventually(async () => DeviceTokens(await app.BackendState()).Any());

            UserDialogs.ConfirmAnswers.Enqueue(true);
            Ui.MenuRow(Ui.Flyout.ViewModel.Logout).Tap();

            await AppHost.WaitFor<LoginPage>();
            await Ui.Eventually(async () => !DeviceTokens(await app.BackendState()).Any());
            Assert.Null(await app.Get<IAuthenticationService>().GetAuthToken());
            Assert.Equal(AppResource.logout_question, UserDialogs.Shown.Last(d => d.Kind == DialogKind.Confirm).Title);
        }

        [Fact]
        public async Task AnsweringNoKeepsTheSession()
        {
            await using var app = await AppHost.Start();
            await Ui.LogIn("jan", "Jan123!");
            var planning = await AppHost.WaitFor<PlanningPage>();

            UserDialogs.ConfirmAnswers.Enqueue(false);
            Ui.MenuRow(Ui.Flyout.ViewModel.Logout).Tap();
            // An empty answer queue shows that the confirm dialog has consumed the answer; only
            // then do the unchanged page and the kept token mean something.
            await Ui.Eventually(() => Task.FromResult(UserDialogs.ConfirmAnswers.Count == 0));

            Assert.Same(planning, AppHost.ShownPage);
            Assert.NotNull(await app.Get<IAuthenticationService>().GetAuthToken());
        }

        [Fact]
        public async Task AnExpiredSessionThatCannotBeRefreshedLeadsToTheLoginWithAnAlert()
        {
            await using var app = await AppHost.Start(new BackendOptions { TokenLifetime = 3, RefreshLifetime = 3 });
            await Ui.LogIn("jan", "Jan123!");
            var planning = await AppHost.WaitFor<PlanningPage>();
            // The dialog count is taken before expiry so that only alerts shown after the pull are
            // searched for the session-expired message.
            var shown = UserDialogs.Shown.Count;
            // Both lifetimes are 3, so after this wait neither the access token nor the refresh is
            // usable, and the pull forces a request that cannot be renewed.
            await Task.Delay(3500);

            Ui.Pull(planning);

            await AppHost.WaitFor<LoginPage>();
            await Ui.Eventually(() => Task.FromResult(UserDialogs.Shown.Skip(shown).Any(d => d.Message == AppResource.session_expired)));
        }

        /// <summary>
        /// Single throws unless the backend state holds exactly one matching user; that user's
        /// deviceTokens are read as strings.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<string> DeviceTokens(Newtonsoft.Json.Linq.JObject state)
            => state["users"].Single(u => (string)u["username"] == "jan")["deviceTokens"].Select(t => (string)t);
    }
}
