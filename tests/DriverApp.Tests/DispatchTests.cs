/*
 * Tests that drive the night-planning list, its order and assign dialogs, and the
 * completed-assignments page against a back end started by AppHost.Start, checking both the UI and
 * the back end's stored state. Each test starts its own host and disposes it through await using.
 * Several tests stop the back end partway to check the alerts that follow. Before each such action
 * they record DispatchUi.Dialogs.Count, so that Skip(shown) looks only at dialogs raised
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using DriverApp.Models.CompletedAssignments;
using DriverApp.Models.PlanningPage;
using DriverApp.Resources.Localization;
using DriverApp.Services;
using DriverApp.ViewModels.NightPlanning;
using DriverApp.Views;
using DriverApp.Views.ContentViews;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace DriverApp.Tests
{
    public class DispatchTests
    {
        [Fact]
        public async Task TheNightPlanningListsOrdersAndAssignedJobsAcceptsAssignsAndOpensAnOrderInThePortal()
        {
            // await using disposes the host when the test ends, failed or not.
            await using var app = await AppHost.Start();
            var page = await DispatchUi.LogInToNightPlanning();

            var cards = DispatchUi.Cards(page).Select(DispatchUi.Item).ToList();
            // The seeded list renders seven items, and the fifth (index 4) is a separator entry
            // rather than an order.
            Assert.Equal(7, cards.Count);
            Assert.True(cards[4].IsSeperator);

            var card = await DispatchUi.CardOf(page, "0d000000-0000-4000-8000-000000000011");
            // This order card shows the licence-plate validation message, yet it still has an
            // accept button.
            Assert.Contains(card.Descendants<Label>(), x => x.Text == AppResource.validation_licenseplate_of_vehicle_is_not_defined);
            DispatchUi.Button(card, DispatchUi.Item(card).AcceptOrder).Tap();
            // Acceptance completes asynchronously, so the first stored night-planning order is
            // polled until it has a jobId.
            await Ui.Eventually(async () => (string)(await app.BackendState())["nightPlanningOrders"][0]["jobId"] != null);

            var dialog = await DispatchUi.OpenAssign(page, "0d000000-0000-4000-8000-000000000014");
            // After the salvor is chosen the towing-vehicle picker already holds a vehicle, as the
            // next assertion checks, and no vehicle is picked by hand.
            DispatchUi.Choose(dialog.FindByName<Picker>("SalvorSelection"), "Jan de Vries (0)");
            Assert.Equal("T07 - 12-ABC-3", dialog.FindByName<Picker>("TowingVehicleSelection").SelectedItem.ToString());
            dialog.Descendants<Button>().Single(x => x.Command == dialog.ViewModel.Assign).Tap();
            // Assigning closes the dialog, so the night-planning page is awaited again before the
            // back end is read.
            page = await AppHost.WaitFor<NightPlanningPage>();
            // The job is looked up by its own id, which differs from the order id the dialog was
            // opened for.
            var job = (await app.BackendState())["assignedJobs"].Single(x => (string)x["jobId"] == "0b000000-0000-4000-8000-000000000014");
            Assert.Equal("Jan de Vries", (string)job["assignedDriverName"]);

            // Queued before the tap so the context action sheet is answered with the portal
            // option; Browser.Opened records the URL the app opened.
            UserDialogs.ActionSheetChoices.Enqueue(AppResource.night_planning_open_order_in_portal);
            card = await DispatchUi.CardOf(page, "0d000000-0000-4000-8000-000000000015");
            DispatchUi.Button(card, DispatchUi.Item(card).OpenContextDialog).Tap();
            await Ui.Eventually(() => Task.FromResult(Browser.Opened.Contains("https://portal.example.com/orders/0d000000-0000-4000-8000-000000000015")));
        }

        [Fact]
        public async Task ANewOrderWithItsCustomerTypeLocationsNoteAndPlateIsPosted()
        {
            await using var app = await AppHost.Start();
            var page = await DispatchUi.LogInToNightPlanning();
            var dialog = await DispatchUi.OpenCreateOrder(page);
            var vm = dialog.ViewModel;

            DispatchUi.Choose(dialog.FindByName<Picker>("CustomerSelection"), "Autolease Nederland");
            DispatchUi.Choose(dialog.FindByName<Picker>("OrderTypeSelection"), "Transportation");
            dialog.Descendants<Editor>().Single().Text = "Sleutel ligt bij de buren";
            dialog.Descendants<Entry>().Last().Text = "AB-123-C";
            await DispatchUi.EnterAddress(dialog.FindByName<LocationView>("IncidentLocationView"), "Croeselaan", "15", "Utrecht");
            var save = dialog.Descendants<Button>().Single(x => x.Command == vm.Submit);
            // With customer, Transportation type, note, plate and incident location set, save
            // stays disabled until a destination is also entered.
            Assert.False(save.IsEnabled);
            await DispatchUi.EnterAddress(dialog.FindByName<LocationView>("DestinationView"), "Damrak", "1", "Amsterdam");
            // Save can become enabled only after the address is resolved, so it is polled.
            await Ui.Eventually(() => Task.FromResult(save.IsEnabled));
            save.Tap();

            page = await AppHost.WaitFor<NightPlanningPage>();
            // The new order is expected as the last entry of the stored orders.
            var order = (await app.BackendState())["nightPlanningOrders"].Last();
            Assert.Equal("Transportation", (string)order["orderType"]);
            Assert.Equal("Sleutel ligt bij de buren", (string)order["orderNote"]);
            Assert.Equal("AB-123-C", (string)order["licensePlate"]);
            Assert.Equal("Autolease Nederland", (string)order["customerName"]);
            Assert.Contains("Croeselaan", (string)order["locationDescription"]);
            Assert.All(order["validationResults"], x => Assert.Equal("Pass", (string)x["result"]));
            // Separator items are excluded before OrderNote is read, and the list refresh is
            // polled.
            await Ui.Eventually(() => Task.FromResult(DispatchUi.Cards(page).Any(x => !DispatchUi.Item(x).IsSeperator && DispatchUi.Item(x).OrderNote == "Sleutel ligt bij de buren")));
        }

        [Fact]
        public async Task AssigningWaitsForASalvorAndATowingVehicleAndAReassignMovesTheJob()
        {
            await using var app = await AppHost.Start();
            var page = await DispatchUi.LogInToNightPlanning();
            var dialog = await DispatchUi.OpenAssign(page, "0d000000-0000-4000-8000-000000000014");
            var assign = dialog.Descendants<Button>().Single(x => x.Command == dialog.ViewModel.Assign);
            // With neither salvor nor vehicle chosen, assign is disabled; choosing only a vehicle
            // and tapping leaves it disabled.
            Assert.False(assign.IsEnabled);
            dialog.FindByName<Picker>("TowingVehicleSelection").SelectedIndex = 0;
            assign.Tap();
            Assert.False(assign.IsEnabled);
            // The back button leaves the dialog without assigning anything.
            dialog.SendBackButtonPressed();
            page = await AppHost.WaitFor<NightPlanningPage>();

            dialog = await DispatchUi.OpenAssign(page, "0d000000-0000-4000-8000-000000000015");
            var salvors = dialog.FindByName<Picker>("SalvorSelection");
            // The salvor picker lists these three labels in this order.
            Assert.Equal(new[] { "Jan de Vries (0)", "Karin Smit (0)", "Piet Bakker (1)" }, salvors.Items);
            DispatchUi.Choose(salvors, "Karin Smit (0)");
            Assert.Equal("T15 - 56-GHI-7", dialog.FindByName<Picker>("TowingVehicleSelection").SelectedItem.ToString());
            dialog.Descendants<Button>().Single(x => x.Command == dialog.ViewModel.Assign).Tap();

            page = await AppHost.WaitFor<NightPlanningPage>();
            var jobs = (await app.BackendState())["assignedJobs"];
            // After order 15 is assigned, no stored job carries the 14 job id, and the 15 job
            // carries the chosen driver and that vehicle's plate.
            Assert.DoesNotContain(jobs, x => (string)x["jobId"] == "0b000000-0000-4000-8000-000000000014");
            var job = jobs.Single(x => (string)x["jobId"] == "0b000000-0000-4000-8000-000000000015");
            Assert.Equal("Karin Smit", (string)job["assignedDriverName"]);
            Assert.Equal("56-GHI-7", (string)job["assignedTowingVehicleLicensePlate"]);
            // as and ?. turn a missing or not-yet-bound card into a retry instead of an exception.
            await Ui.Eventually(() => Task.FromResult((DispatchUi.Card(page, "0d000000-0000-4000-8000-000000000015")?.BindingContext as NightPlanningListItemViewModel)?.AssignedDriverName == "Karin Smit"));
        }

        [Fact]
        public async Task AnOrderWithErrorsIsNotAcceptedAndAnUnreachableBackEndGivesAlerts()
        {
            await using var app = await AppHost.Start();
            var page = await DispatchUi.LogInToNightPlanning();
            // Counting first means Skip(shown) sees only dialogs raised by the acceptance below.
            var shown = DispatchUi.Dialogs.Count;
            var card = await DispatchUi.CardOf(page, "0d000000-0000-4000-8000-000000000012");
            DispatchUi.Button(card, DispatchUi.Item(card).AcceptOrder).Tap();
            await Ui.Eventually(() => Task.FromResult(DispatchUi.Dialogs.Skip(shown).Any(x => x.Kind == DialogKind.Toast && x.Message == AppResource.night_planning_acceptation_failed)));
            // The failed acceptance left the second stored order without a jobId.
            Assert.Null((string)(await app.BackendState())["nightPlanningOrders"][1]["jobId"]);

            // With the back end stopped, the pull-to-refresh and the assign dialog's lookups both
            // fail.
            await app.Backend.StopAsync();
            shown = DispatchUi.Dialogs.Count;
            Ui.Pull(page);
            await Ui.Eventually(() => Task.FromResult(DispatchUi.Dialogs.Skip(shown).Any(x => x.Message == AppResource.night_planning_reload_failed)));
            await DispatchUi.OpenAssign(page, "0d000000-0000-4000-8000-000000000014");
            // There is no polling here: the loading-failed alert must already be there when
            // OpenAssign returns.
            Assert.Contains(DispatchUi.Dialogs.Skip(shown), x => x.Message == AppResource.night_planning_loading_salvors_and_towing_vehicles_failed);
        }

        [Fact]
        public async Task SavingAnOrderNeedsACustomerATypeAnIncidentLocationAndForATransportADestination()
        {
            await using var app = await AppHost.Start();
            var page = await DispatchUi.LogInToNightPlanning();
            var dialog = await DispatchUi.OpenCreateOrder(page);
            var save = dialog.Descendants<Button>().Single(x => x.Command == dialog.ViewModel.Submit);
            var type = dialog.FindByName<Picker>("OrderTypeSelection");
            var destination = dialog.FindByName<LocationView>("DestinationView");

            await DispatchUi.EnterAddress(dialog.FindByName<LocationView>("IncidentLocationView"), "Croeselaan", "15", "Utrecht");
            // Save stays disabled through each step until a customer, a type and, for a
            // transporting type, a destination are all set.
            Assert.False(save.IsEnabled);
            DispatchUi.Choose(dialog.FindByName<Picker>("CustomerSelection"), "Gemeente Utrecht");
            Assert.False(save.IsEnabled);
            DispatchUi.Choose(type, "Recovery and transportation");
            Assert.False(save.IsEnabled);
            // A type that transports shows the destination view; switching to Assistance hides it
            // and enables save without a destination.
            Assert.True(destination.IsVisible);
            DispatchUi.Choose(type, "Assistance");
            Assert.True(save.IsEnabled);
            Assert.False(destination.IsVisible);

            await app.Backend.StopAsync();
            var shown = DispatchUi.Dialogs.Count;
            save.Tap();
            await Ui.Eventually(() => Task.FromResult(DispatchUi.Dialogs.Skip(shown).Any(x => x.Message == AppResource.night_planning_create_order_failed)));
            // A failed save leaves the dialog on screen.
            Assert.Same(dialog, AppHost.ShownPage);
        }

        [Fact]
        public async Task CompletedAssignmentsAreGroupedByDateAndRefreshed()
        {
            await using var app = await AppHost.Start();
            var planning = await Ui.LogInToPlanning();
            // The first planning card's activity is kept so it can be marked as an empty ride
            // below.
            var activity = ((PlanningActivityCardListItem)Ui.Cards(planning).First().BindingContext).DriverActivity;
            Ui.MenuRow(Ui.Flyout.ViewModel.OpenCompletedAssignments).Tap();
            var page = await AppHost.WaitFor<CompletedAssignmentsPage>();
            // Three realized cards at first: one date header and two assignments.
            await Ui.Eventually(() => Task.FromResult(!page.ViewModel.IsLoading && Completed(page).Count == 3));

            var cards = Completed(page);
            // The first item is a date header, and its label uses the dd MMMM yyyy format.
            Assert.Equal(new DateTime(2024, 5, 31), Assert.IsType<DateCompletedAssignmentCard>(cards[0].BindingContext).Date.Date);
            Assert.Contains(cards[0].Descendants<Label>(), x => x.Text == string.Format("{0:dd MMMM yyyy}", new DateTime(2024, 5, 31)));
            // Of the two assignment cards, only the first shows the empty-ride label.
            Assert.Equal(new[] { true, false }, cards.Skip(1).Select(x => x.Descendants<Label>().Single(l => l.Text == AppResource.completed_assignments_emptyride).IsVisible));

            // The empty ride is sent through the service directly, not through the UI, so the pull
            // below must pick it up.
            Assert.True(await app.Get<IDriverService>().SendOrderIsEmptyRide(activity.OrderId, activity.ActivityId, "Klant was al weg", null));
            var refresh = Ui.Pull(page);
            // The count goes from 3 to 5: a new header for today plus its assignment are added.
            await Ui.Eventually(() => Task.FromResult(!page.ViewModel.IsLoading && !refresh.IsRefreshing && Completed(page).Count == 5));
            Assert.Equal(DateTime.Today, Assert.IsType<DateCompletedAssignmentCard>(Completed(page)[0].BindingContext).Date.Date);
            // Index 0 is today's header and index 2 the older header, so exactly one assignment
            // sits under today.
            Assert.IsType<DateCompletedAssignmentCard>(Completed(page)[2].BindingContext);

            await app.Backend.StopAsync();
            var shown = DispatchUi.Dialogs.Count;
            Ui.Pull(page);
            // With the back end stopped, the refresh shows the no-connection alert.
            await Ui.Eventually(() => Task.FromResult(DispatchUi.Dialogs.Skip(shown).Any(x => x.Message == AppResource.no_connection_alert)));
        }

        /// <summary>
        /// Only items the CollectionView has realized are seen; date headers pass this filter too,
        /// as the index checks above rely on.
        /// </summary>
        private static IReadOnlyList<View> Completed(CompletedAssignmentsPage page)
            => page.FindByName<CollectionView>("CollectionView").RealizedItems.Where(x => x.BindingContext is CompletedAssignmentCard).ToList();
    }
}
