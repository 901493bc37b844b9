/*
 * Tests the driver planning page: its headers and cards, pull-to-refresh, a reload triggered by a
 * refresh-planning notification, and navigation from a card to the activity or IM activity detail
 * page. A reload is detected when the first card's view is replaced by a new instance, because the
 * list rebuilds its views.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DriverApp.Domain;
using DriverApp.Models.PlanningPage;
using DriverApp.Services.Interfaces;
using DriverApp.Views;
using DriverApp.Models.Notification;
using Xamarin.Forms;
using Xunit;

namespace DriverApp.Tests
{
    public class PlanningTests
    {
        [Fact]
        public async Task ThePlanningListsStandbyShiftsTowingVehiclesAndActivityCardsAndReloadsOnPull()
        {
            await using var app = await AppHost.Start();
            var planning = await Ui.LogInToPlanning();
            await Ui.Eventually(() => Task.FromResult(!planning.ViewModel.IsLoading && Ui.Cards(planning).Count() == 5));
            var items = planning.Descendants<CollectionView>().Single().RealizedItems.Select(x => x.BindingContext).ToList();

            Assert.IsType<PlanningTowingVehicleListHeader>(items[0]);
            Assert.Contains(items, x => x is PlanningStandbyShiftCardListHeader);
            var cards = items.OfType<PlanningActivityCardListItem>().ToList();
            // Each activity id appears on only one card.
            Assert.Equal(cards.Select(x => x.DriverActivity.ActivityId).Distinct().Count(), cards.Count);
            Assert.Contains(cards, x => x.DriverActivity.JobType == JobType.ImActivitySync);
            // A card shows its activity type after a middle dot; this checks that the
            // breakdown-assistance label is rendered.
            Assert.Contains(Ui.Cards(planning).SelectMany(x => x.Descendants<Label>()), x => x.Text == " · " + DriverApp.Resources.Localization.AppResource.planning_activitytype_breakdownassistance);

            // Keeps the current first card's view, so a new instance in that position shows the
            // list was rebuilt.
            var reloaded = Ui.Cards(planning).First();
            var refresh = Ui.Pull(planning);
            await Ui.Eventually(() => Task.FromResult(Ui.Cards(planning).FirstOrDefault() != reloaded));
            await Ui.Loaded(planning);
            // Besides reloading the list, the pull must also end the refresh indicator.
            await Ui.Eventually(() => Task.FromResult(!refresh.IsRefreshing));
        }

        [Fact]
        public async Task APushThatAssignsAJobReloadsThePlanning()
        {
            await using var app = await AppHost.Start();
            var planning = await Ui.LogInToPlanning();
            var before = Ui.Cards(planning).First();

            // Hands the notification straight to the notifier, the step a push reaches after
            // Firebase.
            app.Get<INotificationNotifier>().OnNotificationReceived(new RefreshPlanningNotificationData());

            await Ui.Eventually(() => Task.FromResult(Ui.Cards(planning).FirstOrDefault() != before));
        }

        [Fact]
        public async Task TappingACardOpensItsActivityOrItsImActivity()
        {
            await using var app = await AppHost.Start();
            var planning = await Ui.LogInToPlanning();

            Ui.Open(Ui.Card(planning, a => a.ActivityType == JobActivityType.Load));
            var detail = await AppHost.WaitFor<PlanningDetailPage>();
            // The detail page must have these child pages, in this order.
            Assert.Equal(new[] { "ActivityPage", "VehiclePage", "DriverPage", "CheckListPage", "AttachmentPage", "DamagePage" }, detail.Children.Select(x => x.GetType().Name));

            detail.SendBackButtonPressed();
            // Takes the planning page that is shown after going back before looking up the next
            // card.
            planning = await AppHost.WaitFor<PlanningPage>();
            Ui.Open(Ui.Card(planning, a => a.JobType == JobType.ImActivitySync));
            await AppHost.WaitFor<PlanningIMDetailPage>();
        }
    }
}
