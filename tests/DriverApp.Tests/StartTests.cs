/*
 * Checks what the app shows at start. A first start shows the login page with its XAML-set
 * properties and bindings. A later launch with a stored token skips the login and opens the
 * planning page for the user's role, under a NavigationPage whose root is MainPage.
 */
using System.Threading.Tasks;
using DriverApp.Views;
using Xamarin.Forms;
using Xunit;

namespace DriverApp.Tests
{
    public class StartTests
    {
        [Fact]
        public async Task AFirstStartShowsTheLoginPageBuiltFromItsXaml()
        {
            await using var app = await AppHost.Start();

            var login = Assert.IsType<LoginPage>(AppHost.ShownPage);
            var username = login.FindByName<Entry>("Username");
            var password = login.FindByName<Entry>("Password");
            Assert.True(password.IsPassword);
            Assert.Equal(Keyboard.Email, username.Keyboard);
            Assert.Equal(Application.Current.Resources["NavigationPrimary"], username.BackgroundColor);

            username.Text = "jan";
            // Setting the entry's text must reach the view model, so the binding carries changes
            // from the view back to the view model.
            Assert.Equal("jan", login.ViewModel.Username);
            Assert.Same(login.ViewModel, login.BindingContext);
            Assert.Equal("Login screen", login.Title);
        }

        [Theory]
        [InlineData("jan", "Jan123!", typeof(PlanningPage))]
        [InlineData("karin", "Karin123!", typeof(PlanningPage))]
        [InlineData("nadia", "Nadia123!", typeof(NightPlanningPage))]
        public async Task ASecondStartWithTheStoredTokenOpensThePlanningOfTheUsersRole(string user, string password, System.Type expected)
        {
            await using var app = await AppHost.Start();
            await Ui.LogIn(user, password);
            // The first login stores the token that the later Launch starts from.
            await AppHost.WaitFor<Page>(page => page.GetType() == expected);

            var page = await app.Launch();

            Assert.IsType(expected, page);
            Assert.IsType<MainPage>(((NavigationPage)Application.Current.MainPage).RootPage);
        }
    }
}
