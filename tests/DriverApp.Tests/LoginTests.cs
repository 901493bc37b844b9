/*
 * Runs login end to end against the started app and backend. A correct password reaches the
 * planning page, stores a token and registers the device's Firebase token with the user. A wrong
 * password shows the login error, keeps the login page and leaves no token.
 */
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using DriverApp.Resources.Localization;
using DriverApp.Services;
using DriverApp.Views;
using Firebase.Messaging;
using Xamarin.Forms;
using Xunit;

namespace DriverApp.Tests
{
    public class LoginTests
    {
        [Fact]
        public async Task ADriverLogsInSeesThePlanningAndTheDeviceIsRegistered()
        {
            await using var app = await AppHost.Start();

            await Ui.LogIn("jan", "Jan123!");

            await AppHost.WaitFor<PlanningPage>();
            Assert.NotNull(await app.Get<IAuthenticationService>().GetAuthToken());
            // Polls the backend state, because the device token may be registered after the
            // planning page appears.
            await Ui.Eventually(async () => (await app.BackendState())["users"].Any(u => (string)u["username"] == "jan" && u["deviceTokens"].Any(t => (string)t == FirebaseMessaging.Instance.Token)));
        }

        [Fact]
        public async Task AWrongPasswordShowsTheLoginErrorAndKeepsTheLoginPage()
        {
            await using var app = await AppHost.Start();
            // Dialogs shown before this point are skipped, so an earlier dialog cannot satisfy the
            // check.
            var shown = UserDialogs.Shown.Count;

            await Ui.LogIn("jan", "wrong");

            await Ui.Eventually(() => Task.FromResult(UserDialogs.Shown.Skip(shown).Any(d => d.Message == AppResource.login_error)));
            Assert.IsType<LoginPage>(AppHost.ShownPage);
            Assert.Null(await app.Get<IAuthenticationService>().GetAuthToken());
        }
    }
}
