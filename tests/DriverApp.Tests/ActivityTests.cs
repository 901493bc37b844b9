/*
 * Drives the activity detail's Activity tab end to end against a running server. Each test starts
 * a fresh host and opens the seeded activity through ActivityUi. It then taps views and fills
 * entries, and checks both what the app shows and what the server recorded. Dialogs are checked by
 * counting UserDialogs.Shown before an action and reading only what came after, so earlier popups
 * do not leak into an assertion. Process-wide switches such as PhoneDialer.IsSupported,
 * Connectivity.NetworkAccess and the native-map setting are changed inside try blocks and put back
 * in finally, because later steps and tests expect the defaults.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using DriverApp.Resources.Localization;
using DriverApp.Services.Interfaces;
using DriverApp.Views;
using DriverApp.Views.ContentViews;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace DriverApp.Tests
{
    public class ActivityTests
    {
        [Fact]
        public async Task TheActivityTabShowsTheJobAndCallsAContact()
        {
            // Disposal at the end of the test deletes the token, tears down the activity and stops
            // the server, so every test begins on a new server.
            await using var app = await AppHost.Start();
            // The detail and its tab are both returned: status commands are read from the detail's
            // view model, and views and touch targets from the tab.
            var (detail, tab) = await ActivityUi.OpenActivity();

            Assert.IsType<ActivityPage>(detail.CurrentPage);
            // A freshly seeded activity has not been reported yet, so the first step the status
            // button offers is en route.
            Assert.Equal(AppResource.activitydetails_statusbutton_enroute, tab.StatusButton().Text);
            // Collecting every label's text once lets each seeded value be checked without knowing
            // which view lays it out.
            var texts = tab.Descendants<Label>().Select(x => x.Text).ToList();
            Assert.Contains("AB-123-C", texts);
            Assert.Contains("Volkswagen Golf Grijs (2017)", texts);
            Assert.Contains("UTRECHT - Kantoor Autolease, Oudegracht 100", texts);
            Assert.Contains("UTRECHT - Autobedrijf De Vries, Industrieweg 12", texts);
            Assert.Contains("Autolease Nederland", texts);
            Assert.Contains("Meldkamer", texts);

            // Remembered so DialogsSince at the end sees only the popups opened by these taps and
            // the contact taps.
            var shown = UserDialogs.Shown.Count;
            // Each of these three taps opens a popup; their messages are checked together near the
            // end of the test.
            tab.Touchable(tab.ViewModel.ShowJobDetailsPopup).Tap();
            tab.Touchable(tab.ViewModel.IncidentLocation.ShowLocationDetailsPopup).Tap();
            tab.Touchable(tab.ViewModel.IncidentLocation.ShowLocationRemarkPopup).Tap();
            // The contact row is found by its binding context rather than its position, so the
            // order of contacts on screen does not matter.
            var contact = tab.Descendants<StackLayout>().First(x => (x.BindingContext as Domain.ContactInfo)?.Name == "Meldkamer");
            // With the dialer reported unsupported, the tap must end in the not-supported message
            // instead of dialing.
            PhoneDialer.IsSupported = false;
            try
            {
                contact.Tap();
                await Ui.Eventually(() => Task.FromResult(ActivityUi.DialogsSince(shown).Any(d => d.Message == AppResource.phone_dialer_not_supported)));
            }
            finally
            {
                // Restored even when the wait fails, since the next tap in this test and any later
                // test expect a working dialer.
                PhoneDialer.IsSupported = true;
            }

            contact.Tap();
            // The second tap on the same row must now dial the contact's number; the last dialed
            // number is read because the list is shared across the process.
            await Ui.Eventually(() => Task.FromResult(PhoneDialer.Dialed.LastOrDefault() == "+31302000000"));
            var alerts = ActivityUi.DialogsSince(shown).Select(d => d.Message).ToList();
            Assert.Contains("Auto start niet, klant wacht bij het voertuig", alerts);
            // The location details popup holds street and postal code in one message, so it is
            // matched on both parts rather than on the whole text.
            Assert.Contains(alerts, x => x != null && x.Contains("Oudegracht 100") && x.Contains("3511AB"));
            Assert.Contains("Parkeerplaats achter het kantoor", alerts);
        }

        [Fact]
        public async Task OpeningTheMapOffersToReportEnRouteWhileTheActivityIsAssigned()
        {
            await using var app = await AppHost.Start();
            var (detail, tab) = await ActivityUi.OpenActivity();
            // The OpenMaps touch target of the first LocationView on the tab is the view tapped
            // three times below.
            var navigate = tab.Descendants<LocationView>().First().Touchable(tab.ViewModel.OpenMaps);
            // Both counters are taken before the first tap, so each tap can be checked by the
            // exact count it adds.
            var maps = Map.Opened.Count;
            var shown = UserDialogs.Shown.Count;

            // The answer is queued before the tap, so the action sheet about en route takes it
            // when it opens; here the driver declines.
            UserDialogs.ActionSheetChoices.Enqueue(AppResource.dialog_no);
            navigate.Tap();
            // The map opens even when the driver declines, so declining changes only whether a
            // report is sent.
            await Ui.Eventually(() => Task.FromResult(Map.Opened.Count == maps + 1));
            var sheet = ActivityUi.DialogsSince(shown).Single(d => d.Kind == DialogKind.ActionSheet);
            Assert.Equal(AppResource.activity_report_enroute_text, sheet.Title);
            // The sheet offers exactly yes, no and cancel, in that order.
            Assert.Equal(new[] { AppResource.dialog_yes, AppResource.dialog_no, AppResource.general_dialog_cancel }, sheet.Buttons);
            Assert.Equal(52.0907, Map.Opened.Last().Location.Latitude);
            // Declining must not send an en route report.
            Assert.Empty(await app.Reports("enroute"));

            // This time the driver accepts: the map opens a second time and exactly one en route
            // report reaches the server.
            UserDialogs.ActionSheetChoices.Enqueue(AppResource.dialog_yes);
            navigate.Tap();
            await Ui.Eventually(() => Task.FromResult(Map.Opened.Count == maps + 2));
            Assert.Single(await app.Reports("enroute"));
            // The report moves the activity on, so the status button now offers arrived.
            await Ui.Eventually(() => Task.FromResult(tab.StatusButton().Text == AppResource.activitydetails_statusbutton_arrived));

            // Reset so the final check covers only the dialogs raised by the third tap.
            shown = UserDialogs.Shown.Count;
            // With the native map preferred, the tap goes to the launcher with a Google Maps
            // directions URL. The URL is built from the destination's latitude and longitude.
            app.Get<ISettingsService>().DefaultNativeMap = true;
            try
            {
                navigate.Tap();
                await Ui.Eventually(() => Task.FromResult(Launcher.OpenedUris.Contains("https://www.google.com/maps/dir/?api=1&destination=52.0907,5.1214")));
            }
            finally
            {
                // Put back in finally so the setting does not outlive this step if the wait times
                // out.
                app.Get<ISettingsService>().DefaultNativeMap = false;
            }

            // The third tap must not raise the en route action sheet.
            Assert.DoesNotContain(ActivityUi.DialogsSince(shown), d => d.Kind == DialogKind.ActionSheet);
        }

        [Fact]
        public async Task EditingTheDestinationFillsTheAddressByPostalCodeAndSavesIt()
        {
            await using var app = await AppHost.Start();
            var (detail, tab) = await ActivityUi.OpenActivity();
            // ActivityUi taps the destination's edit target and returns once the edit dialog is
            // the shown page.
            var edit = await ActivityUi.EditDestination(tab);

            Assert.Equal(AppResource.destination, edit.Title);
            // The dialog holds a single child, the address form whose entries are found by name
            // below.
            Assert.Single(edit.Children);
            Assert.Equal("Industrieweg", edit.FindByName<Entry>("StreetNameInput").Text);
            // Type focuses the entry before setting its text, as a user would; entering the postal
            // code starts the address lookup.
            edit.FindByName<Entry>("PostalCodeInput").Type("3011AD");
            // The lookup fills city and street from the server's answer for that postal code; the
            // city arrives asynchronously, so the test waits for it.
            await Ui.Eventually(() => Task.FromResult(edit.FindByName<Entry>("CityInput").Text == "Rotterdam"));
            Assert.Equal("Coolsingel", edit.FindByName<Entry>("StreetNameInput").Text);
            // A street filled by the lookup is locked. Focus moves on to the house number, the one
            // part the postal code does not supply.
            Assert.False(edit.FindByName<Entry>("StreetNameInput").IsEnabled);
            Assert.True(edit.FindByName<Entry>("HouseNumberInput").IsFocused);
            edit.FindByName<Entry>("HouseNumberInput").Text = "40";
            // The save button is picked by its command, not by its text or position.
            edit.Descendants<Button>().Single(b => b.Command == edit.ViewModel.SaveAddressLocationDetails).Tap();

            // Saving closes the dialog and returns to the detail page.
            await AppHost.WaitFor<PlanningDetailPage>();
            // The description is rebuilt from the edited address in this form: the city in
            // capitals, a dash, the place name, then street and house number.
            await Ui.Eventually(() => Task.FromResult(tab.ViewModel.Destination.LocationDescription == "ROTTERDAM - Autobedrijf De Vries, Coolsingel 40"));
            // The server state is read back, so the check covers what was stored and not only what
            // the view model holds.
            var stored = (await app.BackendState())["activities"].Single(x => (string)x["id"] == ActivityUi.Load)["destination"]["location"];
            Assert.Equal("3011AD", (string)stored["address"]["postalCode"]);
            Assert.Equal("NL", (string)stored["address"]["country"]["code"]);
        }

        [Fact]
        public async Task TheDestinationNeedsACityAndACountryAndIsNotLostOffline()
        {
            await using var app = await AppHost.Start();
            var (detail, tab) = await ActivityUi.OpenActivity();
            var edit = await ActivityUi.EditDestination(tab);
            var save = edit.Descendants<Button>().Single(b => b.Command == edit.ViewModel.SaveAddressLocationDetails);
            var shown = UserDialogs.Shown.Count;

            // An empty city must block saving with the fields-not-filled alert.
            edit.FindByName<Entry>("CityInput").Text = "";
            save.Tap();
            // The alerts are counted, 1 and then 2, to prove that each failed save raised its own
            // alert.
            await Ui.Eventually(() => Task.FromResult(ActivityUi.DialogsSince(shown).Count(d => d.Message == AppResource.location_page_fields_not_correctly_filled) == 1));
            edit.FindByName<Entry>("CityInput").Text = "Utrecht";
            // A missing country blocks saving the same way, even with the city filled in.
            edit.FindByName<Picker>("CountryInput").SelectedItem = null;
            save.Tap();
            await Ui.Eventually(() => Task.FromResult(ActivityUi.DialogsSince(shown).Count(d => d.Message == AppResource.location_page_fields_not_correctly_filled) == 2));
            // Both failed saves leave the edit dialog on screen.
            Assert.Same(edit, AppHost.ShownPage);

            edit.FindByName<Picker>("CountryInput").SelectedItem = edit.ViewModel.CountryList.First(x => x.Code == "NL");
            // Saving offline still closes the dialog, but it shows the no-connection toast.
            Connectivity.NetworkAccess = NetworkAccess.None;
            try
            {
                save.Tap();
                await AppHost.WaitFor<PlanningDetailPage>();
                await Ui.Eventually(() => Task.FromResult(ActivityUi.DialogsSince(shown).Any(d => d.Kind == DialogKind.Toast && d.Message == AppResource.no_connection_alert)));
            }
            finally
            {
                // Network access is process-wide, so it is restored whatever happened above.
                Connectivity.NetworkAccess = NetworkAccess.Internet;
            }

            // Nothing was sent while offline, so the server holds no final destination report.
            Assert.Empty(await app.Reports("finaldestination"));
        }

        [Fact]
        public async Task SearchingAKnownLocationFillsTheDestinationForm()
        {
            await using var app = await AppHost.Start();
            var (detail, tab) = await ActivityUi.OpenActivity();
            var edit = await ActivityUi.EditDestination(tab);
            // Text typed in the name entry is handed to the search page as its starting query.
            edit.Descendants<Entry>().First(x => x.Placeholder == AppResource.address_name).Text = "Oudegracht";

            var search = await ActivityUi.SearchKnownLocation(edit);
            var bar = search.FindByName<SearchBar>("SearchBar");
            Assert.Equal("Oudegracht", bar.Text);
            // Pressing search sends the query; the results list fills asynchronously, so the test
            // waits for both rows to be realized.
            bar.OnSearchButtonPressed();
            var results = search.FindByName<ListView>("SearchResults");
            await Ui.Eventually(() => Task.FromResult(results.RealizedItems.Count == 2));
            Assert.Contains("Oudegracht 102, 3511AB Utrecht, Nederland", results.Descendants<Label>().Select(x => x.Text));
            // The tap is raised on the list view itself with the chosen result, as a tap on that
            // row would raise ItemTapped.
            results.SendItemTapped(search.ViewModel.SearchResults.Single(x => x.Name == "Oudegracht 102"));

            // Picking a result closes the search and returns to the edit dialog.
            await AppHost.WaitFor<LocationEditDialogPage>();
            // A city set from a chosen place is locked, so its disabled entry shows that the
            // result was applied.
            await Ui.Eventually(() => Task.FromResult(!edit.FindByName<Entry>("CityInput").IsEnabled));
            Assert.Equal("Oudegracht 102", edit.ViewModel.Name);
            // House number and postal code are split out of the chosen place's address.
            Assert.Equal("102", edit.FindByName<Entry>("HouseNumberInput").Text);
            Assert.Equal("3511AB", edit.FindByName<Entry>("PostalCodeInput").Text);
            edit.Descendants<Button>().Single(b => b.Command == edit.ViewModel.SaveAddressLocationDetails).Tap();

            // Saving reports finaldestination asynchronously, so the test waits for the report
            // before reading its payload.
            await Ui.Eventually(async () => (await app.Reports("finaldestination")).Any());
            var payload = (await app.Reports("finaldestination")).Single()["body"]["payLoad"];
            // The payload carries the chosen place's id and coordinates, not only its address
            // text.
            Assert.Equal("place-oudegracht-102", (string)payload["placeId"]);
            Assert.Equal(52.0906, (double)payload["coordinates"]["latitude"]);
        }

        [Fact]
        public async Task ASearchTheBackEndRefusesIsReportedAndARelationAddressKeepsItsEmail()
        {
            await using var app = await AppHost.Start();
            var (detail, tab) = await ActivityUi.OpenActivity();
            var edit = await ActivityUi.EditDestination(tab);
            var search = await ActivityUi.SearchKnownLocation(edit);
            var bar = search.FindByName<SearchBar>("SearchBar");
            var shown = UserDialogs.Shown.Count;

            // The server refuses an empty query, and the app shows the location search error alert
            // instead of results.
            bar.Text = "";
            bar.OnSearchButtonPressed();
            await Ui.Eventually(() => Task.FromResult(ActivityUi.DialogsSince(shown).Any(d => d.Message == AppResource.location_search_error)));

            bar.Text = "Depot";
            bar.OnSearchButtonPressed();
            var results = search.FindByName<ListView>("SearchResults");
            // The second search, for a relation's address, yields exactly one result.
            await Ui.Eventually(() => Task.FromResult(results.RealizedItems.Count == 1));
            results.SendItemTapped(search.ViewModel.SearchResults.Single());

            await AppHost.WaitFor<LocationEditDialogPage>();
            // Choosing the relation's address also fills its email address into the form.
            await Ui.Eventually(() => Task.FromResult(edit.ViewModel.EmailAddress == "depot.utrecht@example.com"));
            Assert.Equal("Atoomweg", edit.FindByName<Entry>("StreetNameInput").Text);
            // The autocomplete mode records that the form was filled from a search result.
            Assert.Equal(Models.LocationEditDialogScreen.AutoCompleteMode.Result, edit.ViewModel.AutoCompleteMode);
        }

        [Fact]
        public async Task TheStatusButtonReportsEnRouteArrivedAndStarted()
        {
            await using var app = await AppHost.Start();
            var (detail, tab) = await ActivityUi.OpenActivity();

            // Each pair names the report a tap sends and the label the button must show next: en
            // route leads to arrived, arrived to started, started to done.
            foreach (var (report, next) in new[] { ("enroute", AppResource.activitydetails_statusbutton_arrived), ("arrived", AppResource.activitydetails_statusbutton_started), ("started", AppResource.activitydetails_statusbutton_done) })
            {
                tab.StatusButton().Tap();
                // The wait also requires StatusChange to be executable again, so the next tap is
                // not made while the command is still disabled.
                await Ui.Eventually(() => Task.FromResult(tab.StatusButton().Text == next && ((System.Windows.Input.ICommand)detail.ViewModel.StatusChange).CanExecute(null)));
                // Each tap must send its report exactly once.
                Assert.Single(await app.Reports(report));
            }

            // After three reports, the server's own record of the activity reads Started.
            var status = (string)(await app.BackendState())["activities"].Single(x => (string)x["id"] == ActivityUi.Load)["status"];
            Assert.Equal("Started", status);
        }

        [Fact]
        public async Task AStatusThatCannotBeReportedStaysAsItWas()
        {
            await using var app = await AppHost.Start();
            var (detail, tab) = await ActivityUi.OpenActivity();
            var shown = UserDialogs.Shown.Count;

            // Offline, tapping the status button must only show the no-connection toast.
            Connectivity.NetworkAccess = NetworkAccess.None;
            try
            {
                tab.StatusButton().Tap();
                await Ui.Eventually(() => Task.FromResult(ActivityUi.DialogsSince(shown).Any(d => d.Kind == DialogKind.Toast && d.Message == AppResource.no_connection_alert)));
            }
            finally
            {
                Connectivity.NetworkAccess = NetworkAccess.Internet;
            }

            // The button still offers en route and the server has no report, so the failed step
            // left the status unchanged.
            Assert.Equal(AppResource.activitydetails_statusbutton_enroute, tab.StatusButton().Text);
            Assert.Empty(await app.Reports("enroute"));
        }
    }
}
