/*
 * Drives the app as a user would and polls until what a test expects holds. Descendants walks the
 * logical tree, and the tap helpers use Button.SendClicked or the community toolkit's TouchEffect.
 * LogIn fills the login page. LogInToPlanning then waits until the planning list has cards.
 * Eventually checks a condition every 20 ms for up to 20 seconds and treats an
 * InvalidOperationException as "not yet", which covers lists read while the app is filling them.
 * BackendState fetches the stub back end's whole state as JSON.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xunit;

namespace DriverApp.Tests
{
    // What a user does on a page, and what a test reads back.
    internal static class Ui
    {
        /// <summary>
        /// Depth-first preorder: a match is yielded before its own descendants, and the walk is
        /// lazy, reading the tree as the caller iterates.
        /// </summary>
        public static IEnumerable<T> Descendants<T>(this Element root)
        {
            foreach (var child in root.LogicalChildren)
            {
                if (child is T match)
                {
                    yield return match;
                }

                foreach (var descendant in child.Descendants<T>())
                {
                    yield return descendant;
                }
            }
        }

        public static void Tap(this Button button) => button.SendClicked();

        // A pull to refresh: the platform sets the indicator, keeping the page's binding of it.
        public static RefreshView Pull(Element page)
        {
            var refresh = page.Descendants<RefreshView>().Single();
            refresh.SetValueFromRenderer(RefreshView.IsRefreshingProperty, true);
            return refresh;
        }

        /// <summary>
        /// Asserting the result makes a tap on an element without a handling TouchEffect fail the
        /// test instead of doing nothing.
        /// </summary>
        public static void Tap(this VisualElement element) => Assert.True(Xamarin.CommunityToolkit.Effects.TouchEffect.SendTapped(element));

        public static async Task LogIn(string user, string password)
        {
            var login = await AppHost.WaitFor<DriverApp.Views.LoginPage>();
            login.FindByName<Entry>("Username").Text = user;
            login.FindByName<Entry>("Password").Text = password;
            // The login button is found by its bound command; Single throws unless exactly one
            // button has it.
            login.Descendants<Button>().Single(b => b.Command == login.ViewModel.Login).Tap();
        }

        public static async Task<DriverApp.Views.PlanningPage> LogInToPlanning(string user = "jan", string password = "Jan123!")
        {
            await LogIn(user, password);
            var planning = await AppHost.WaitFor<DriverApp.Views.PlanningPage>();
            // Loaded needs at least one card, so a planning with no activities ends in a
            // TimeoutException.
            await Loaded(planning);
            return planning;
        }

        public static Task Loaded(DriverApp.Views.PlanningPage planning)
            => Eventually(() => Task.FromResult(!planning.ViewModel.IsLoading && Cards(planning).Any()));

        public static IReadOnlyList<View> Cards(DriverApp.Views.PlanningPage planning)
        {
            // Retries at once, with no delay or limit, whenever the read throws
            // InvalidOperationException, which Single also throws when it does not find exactly
            // one CollectionView.
            while (true)
            {
                try
                {
                    return planning.Descendants<CollectionView>().Single().RealizedItems.Where(x => x.BindingContext is DriverApp.Models.PlanningPage.PlanningActivityCardListItem).ToList();
                }
                catch (InvalidOperationException)
                {
                    // the app is still filling the list on another thread
                }
            }
        }

        /// <summary>
        /// Taps the first descendant that has a TouchEffect command, in depth-first order.
        /// </summary>
        public static void Open(View card)
            => card.Descendants<VisualElement>().First(x => Xamarin.CommunityToolkit.Effects.TouchEffect.GetCommand(x) != null).Tap();

        public static View Card(DriverApp.Views.PlanningPage planning, System.Func<DriverApp.Domain.DriverActivity, bool> activity)
            => Cards(planning).First(x => activity(((DriverApp.Models.PlanningPage.PlanningActivityCardListItem)x.BindingContext).DriverActivity));

        public static DriverApp.Views.MainPage Flyout => (DriverApp.Views.MainPage)((NavigationPage)Application.Current.MainPage).RootPage;

        /// <summary>
        /// Single throws unless exactly one flyout row has this command.
        /// </summary>
        public static StackLayout MenuRow(object command) => Flyout.Flyout.Descendants<StackLayout>().Single(x => Xamarin.CommunityToolkit.Effects.TouchEffect.GetCommand(x) == command);

        public static async Task Eventually(Func<Task<bool>> condition)
        {
            var until = DateTime.UtcNow.AddSeconds(20);
            // A condition that already holds returns at once; the deadline is checked only after a
            // failed check, so the last check can come just past 20 seconds.
            while (!await Holds(condition))
            {
                if (DateTime.UtcNow > until)
                {
                    throw new TimeoutException("The condition was not met in time.");
                }

                await Task.Delay(20);
            }
        }

        // A list the app is still filling on another thread is read again on the next round.
        private static async Task<bool> Holds(Func<Task<bool>> condition)
        {
            try
            {
                return await condition();
            }
            catch (InvalidOperationException)
            {
                return false;
            }
        }

        public static async Task<JObject> BackendState(this AppHost app)
        {
            using var client = new HttpClient();
            // TabUi reads this state's "activities" and "messages" arrays.
            return JObject.Parse(await client.GetStringAsync(app.Backend.BaseUrl + "/_stub/state"));
        }
    }
}
