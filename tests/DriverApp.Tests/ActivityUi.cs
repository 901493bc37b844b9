/*
 * Shared helpers for the activity tests: reaching the activity tab, finding touch targets, and
 * reading what the server and the dialogs recorded. OpenActivity comes first in a test, because
 * the tab it returns is what Touchable, StatusButton and EditDestination work on. EditDestination
 * in turn yields the page that SearchKnownLocation needs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using DriverApp.Views;
using Newtonsoft.Json.Linq;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;

namespace DriverApp.Tests
{
    // The activity detail and its Activity tab, as a driver reaches and uses them.
    internal static class ActivityUi
    {
        public const string Load = "aaaaaaaa-0000-4000-8000-000000000001";

        public static async Task<(PlanningDetailPage Detail, ActivityPage Tab)> OpenActivity(string activityId = Load)
        {
            var planning = await Ui.LogInToPlanning();
            // The planning is used only once all five seeded cards are present, so the card lookup
            // never runs against a half-filled list.
            await Ui.Eventually(() => Task.FromResult(Ui.Cards(planning).Count() == 5));
            Ui.Open(Ui.Card(planning, a => a.ActivityId == Guid.Parse(activityId)));
            var detail = await AppHost.WaitFor<PlanningDetailPage>();
            // The detail shows the activity tab first, so its current page is cast directly.
            var tab = (ActivityPage)detail.CurrentPage;
            // Both the destination and the detail's loading flag are awaited, so tests start from
            // a fully loaded activity.
            await Ui.Eventually(() => Task.FromResult(tab.ViewModel?.Destination != null && !detail.ViewModel.IsLoading));
            return (detail, tab);
        }

        public static VisualElement Touchable(this Element root, object command)
            => root.Descendants<VisualElement>().First(x => TouchEffect.GetCommand(x) == command);

        /// <summary>
        /// Single throws if the tab ever shows more than one button.
        /// </summary>
        public static Button StatusButton(this ActivityPage tab) => tab.Descendants<Button>().Single();

        public static async Task<LocationEditDialogPage> EditDestination(ActivityPage tab)
        {
            tab.Touchable(tab.ViewModel.OpenDestinationEditDialog).Tap();
            return await AppHost.WaitFor<LocationEditDialogPage>();
        }

        public static async Task<LocationSearchDialogPage> SearchKnownLocation(LocationEditDialogPage edit)
        {
            var icon = edit.FindByName<View>("SearchAction");
            // The search icon is a view with exactly one tap gesture recognizer; firing it has the
            // same effect as a tap on the icon.
            icon.GestureRecognizers.OfType<TapGestureRecognizer>().Single().SendTapped(icon);
            return await AppHost.WaitFor<LocationSearchDialogPage>();
        }

        public static void Type(this InputView input, string text)
        {
            input.Focus();
            input.Text = text;
        }

        public static async Task<List<JObject>> Reports(this AppHost app, string report)
            => (await app.BackendState())["messages"].Cast<JObject>().Where(x => (string)x["report"] == report).ToList();

        /// <summary>
        /// ToList takes a copy, so dialogs opened later do not change a result the test already
        /// holds.
        /// </summary>
        public static IEnumerable<ShownDialog> DialogsSince(int count) => UserDialogs.Shown.Skip(count).ToList();
    }
}
