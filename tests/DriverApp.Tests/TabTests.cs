/*
 * Exercises each tab of the planning detail page against the app host and its backend. A test
 * opens a tab for a backend activity, checks what it shows, opens the tab's edit dialog or popup,
 * drives its controls and saves. It then reads the stored activity or the backend state and waits
 * for the tab to show the new values. The fakes for UserDialogs, CrossMedia, Launcher,
 * PhoneDialer, Permissions and Connectivity are static. Answers are queued before the tap that
 * consumes them, and changed settings are restored in finally blocks. TabUi.Mark captures the
 * count of shown dialogs, so TabUi.Shown matches only dialogs that appear after it.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using DriverApp.Models.VehiclePage;
using DriverApp.Resources.Localization;
using DriverApp.Views;
using Plugin.Media;
using SignaturePad.Forms;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace DriverApp.Tests
{
    public class TabTests
    {
        [Fact]
        public async Task TheVehicleTabShowsTheVehicleAndSavesItsEdits()
        {
            await using var app = await AppHost.Start();
            var tab = await TabUi.OpenTab<VehiclePage>(TabUi.LoadActivity);
            // The tab loads asynchronously, so one field is polled until loading is done before
            // the other fields are read directly.
            await Ui.Eventually(() => Task.FromResult(tab.Field<Editor>("Make").Text == "Volkswagen"));
            Assert.Equal("AB-123-C", tab.Field<Editor>("License Plate").Text);
            Assert.True(tab.Field<CheckBox>("Is Manual Gear").IsChecked);

            tab.ToolbarItems.Single(x => x.Command == tab.ViewModel.OpenEditVehiclePage).Activate();
            var edit = await AppHost.WaitFor<VehicleEditPage>();
            var pickers = edit.Descendants<Picker>().ToList();
            // Before editing, the first picker shows the vehicle's current type as vehicle_light.
            Assert.Equal(AppResource.vehicle_light, ((VehicleTypeItem)pickers[0].SelectedItem).Title);
            edit.Descendants<Entry>().Single(x => x.Text == "Grijs").Text = "Blauw";
            // The mapping checked in the read-back: index 1 of the first picker is stored as type
            // Heavy and index 3 of the second as driveShaft DriveShaftRear, next to the edited
            // colour.
            pickers[0].SelectedIndex = 1;
            pickers[1].SelectedIndex = 3;
            var mark = TabUi.Mark;
            edit.Descendants<Button>().Single().Tap();

            await TabUi.Shown(mark, DialogKind.Toast, AppResource.vehicle_edit_toast_save_success);
            await AppHost.WaitFor<PlanningDetailPage>();
            // The saved values are read from the backend's copy of the activity, not from the view
            // model.
            var stored = (await app.StoredActivity(TabUi.LoadActivity))["vehicleDetailsV2"]["properties"];
            Assert.Equal(new[] { "Blauw", "Heavy", "DriveShaftRear" }, new[] { (string)stored["color"], (string)stored["type"], (string)stored["driveShaft"] });
            // After the return to the detail page, the tab itself must reload and show the new
            // colour.
            await Ui.Eventually(() => Task.FromResult(tab.Field<Editor>("Colour").Text == "Blauw"));
        }

        [Fact]
        public async Task TheDriverTabShowsTheInsuranceHolderAndSavesItsEdits()
        {
            await using var app = await AppHost.Start();
            var tab = await TabUi.OpenTab<DriverPage>(TabUi.LoadActivity);
            await Ui.Eventually(() => Task.FromResult(tab.Field<Label>(AppResource.driver_policy_number).Text == "POL-778899"));
            // The driver starts as the insurance holder: the switch is on and the separate
            // driver-data heading is hidden.
            Assert.True(tab.Descendants<Switch>().Single().IsToggled);
            Assert.False(tab.Descendants<Label>().Single(x => x.Text == AppResource.driver_data).IsShown());
            Assert.Equal(AppResource.driver_coverage_wacasco, tab.Field<Label>(AppResource.driver_type_of_coverage).Text);
            // The validity date is shown in day/month/year order.
            Assert.Equal("31/12/2025", tab.Field<Label>(AppResource.driver_valid_till_date).Text);

            tab.TapOn(tab.ViewModel.OpenEditDriverPage);
            var edit = await AppHost.WaitFor<DriverEditPage>();
            Assert.Equal(new[] { "Centraal Verzekeringen", "Noordzee Assuradeuren", "Polderpolis" }, edit.ViewModel.InsuranceCompanyList.Select(x => x.Title));
            edit.Field<Entry>(AppResource.driver_policy_number).Text = "POL-1";
            // Index 1 of the coverage picker is stored as typeOfCoverage WA and shown back as
            // driver_coverage_wa; the driver name stays unchanged because the holder switch is not
            // touched.
            edit.Descendants<Picker>().Single().SelectedIndex = 1;
            var mark = TabUi.Mark;
            edit.Descendants<Button>().Single().Tap();

            await TabUi.Shown(mark, DialogKind.Toast, AppResource.driver_edit_toast_save_success);
            await AppHost.WaitFor<PlanningDetailPage>();
            var stored = await app.StoredActivity(TabUi.LoadActivity);
            Assert.Equal("POL-1", (string)stored["insuranceDetails"]["policyNumber"]);
            Assert.Equal("WA", (string)stored["insuranceDetails"]["typeOfCoverage"]);
            Assert.Equal("Jansen", (string)stored["driverDetails"]["name"]);
            await Ui.Eventually(() => Task.FromResult(tab.Field<Label>(AppResource.driver_type_of_coverage).Text == AppResource.driver_coverage_wa));
        }

        [Fact]
        public async Task ADriverWhoIsNotTheInsuranceHolderIsSavedApartAndSwitchingBackCopiesTheDriver()
        {
            await using var app = await AppHost.Start();
            var tab = await TabUi.OpenTab<DriverPage>(TabUi.LoadActivity);
            // Waiting for DriverIsInsuranceHolder ensures the current state has loaded before the
            // edit page copies it.
            await Ui.Eventually(() => Task.FromResult(tab.ViewModel.DriverIsInsuranceHolder));
            tab.TapOn(tab.ViewModel.OpenEditDriverPage);
            var edit = await AppHost.WaitFor<DriverEditPage>();
            var same = edit.Descendants<Switch>().Single();
            var driverName = edit.Descendants<Entry>().First();

            same.IsToggled = false;
            driverName.Text = "Pietersen";
            // Switching back on copies the name typed for the driver into the insurance details.
            same.IsToggled = true;
            Assert.Equal("Pietersen", edit.ViewModel.InsuranceDetails.Name);
            same.IsToggled = false;
            // With the switch off again, the newer name goes to driverDetails while
            // policyOwnerDetails keeps the name that was copied earlier.
            driverName.Text = "Bakker";
            edit.Descendants<Button>().Single().Tap();

            await AppHost.WaitFor<PlanningDetailPage>();
            var stored = await app.StoredActivity(TabUi.LoadActivity);
            Assert.Equal("Bakker", (string)stored["driverDetails"]["name"]);
            Assert.Equal("Pietersen", (string)stored["insuranceDetails"]["policyOwnerDetails"]["name"]);
            // After reloading, the tab shows a separate driver: the switch is off and the
            // driver-data heading is visible.
            await Ui.Eventually(() => Task.FromResult(!tab.Descendants<Switch>().Single().IsToggled));
            Assert.True(tab.Descendants<Label>().Single(x => x.Text == AppResource.driver_data).IsShown());
            Assert.Equal("Bakker", tab.Field<Label>(AppResource.driver_name).Text);
        }

        [Fact]
        public async Task TheChecklistTabShowsItsItemsAndSavesEditedValuesAndAPhoto()
        {
            await using var app = await AppHost.Start();
            var tab = await TabUi.OpenTab<CheckListPage>(TabUi.LoadActivity);
            await Ui.Eventually(() => Task.FromResult(TabUi.Items(tab).Count() == 9));
            Assert.Equal(AppResource.boolean_picker_yes, TabUi.Row(tab, "Sleutels ontvangen").Descendants<Label>().Last().Text);

            tab.TapOn(tab.ViewModel.OpenEditCheckListPage);
            var edit = await AppHost.WaitFor<CheckListEditPage>();
            Assert.Equal(8, edit.ViewModel.CheckListItems.Count);
            // The edit page shows the link item's address as the row's last label.
            Assert.Equal("https://docs.example.com/werkinstructie-laden.pdf", TabUi.Row(edit, "Werkinstructie laden").Descendants<Label>().Last().Text);
            TabUi.Row(edit, "Kilometerstand *").Descendants<Entry>().Single().Text = "84512";
            // Choosing the boolean picker's no answer is stored as the string false, as the
            // read-back checks.
            TabUi.Row(edit, "Sleutels ontvangen").Descendants<Picker>().Single().SelectedItem = AppResource.boolean_picker_no;
            TabUi.Row(edit, "Brandstofniveau").Descendants<Picker>().Single().SelectedItem = "1/2";
            var photo = edit.ViewModel.CheckListItems.Single(x => x.Identifier == "photo_license_plate");
            // The camera shot and the action-sheet choice are queued first because the tap
            // consumes them, and the chosen entry makes the picture come from the camera.
            CrossMedia.Current.CameraShots.Enqueue(TabUi.Photo());
            UserDialogs.ActionSheetChoices.Enqueue(AppResource.attachmentmenu_take_photo_with_camera);
            TabUi.Row(edit, "Foto kenteken").Descendants<View>().Single(x => TouchEffect.GetCommand(x) == edit.ViewModel.TakePicture).Tap();
            // Once the photo is stored, the item's Value becomes a Guid, and that Guid is the
            // document id later looked up in the backend.
            await Ui.Eventually(() => Task.FromResult(Guid.TryParse(photo.Value, out _)));
            var mark = TabUi.Mark;
            edit.Descendants<Button>().Single().Tap();

            await TabUi.Shown(mark, DialogKind.Toast, AppResource.checklist_edit_toast_save_success);
            await AppHost.WaitFor<PlanningDetailPage>();
            var items = (await app.StoredActivity(TabUi.LoadActivity))["checklist"]["checklistItems"];
            // Each identifier maps in order to its expected value: mileage to the typed number,
            // keys_received to false, fuel_level to the picked fraction, and photo_license_plate
            // to the photo's Guid.
            Assert.Equal(new[] { "84512", "false", "1/2", photo.Value }, new[] { "mileage", "keys_received", "fuel_level", "photo_license_plate" }.Select(id => (string)items.Single(x => (string)x["identifier"] == id)["value"]));
            // The photo upload is checked separately, by polling the backend's documents for the
            // same id.
            await Ui.Eventually(async () => (await app.BackendState())["documents"].Any(x => (string)x["documentId"] == photo.Value));
            // The tab must reload and show the changed keys answer.
            await Ui.Eventually(() => Task.FromResult(TabUi.Row(tab, "Sleutels ontvangen").Descendants<Label>().Last().Text == AppResource.boolean_picker_no));
        }

        [Fact]
        public async Task TheChecklistTabOpensItsLinkAndDialsItsPhoneOrSaysTheDeviceCannotDial()
        {
            await using var app = await AppHost.Start();
            var tab = await TabUi.OpenTab<CheckListPage>(TabUi.LoadActivity);
            await Ui.Eventually(() => Task.FromResult(TabUi.Items(tab).Count() == 9));

            TabUi.Row(tab, "Werkinstructie laden").TapOn(tab.ViewModel.UrlLaunch);
            await Ui.Eventually(() => Task.FromResult(Launcher.OpenedUris.LastOrDefault() == "https://docs.example.com/werkinstructie-laden.pdf"));
            // Counting earlier dials first lets the check match only the dial made by this tap.
            var dialed = PhoneDialer.Dialed.Count;
            TabUi.Row(tab, "Telefoon klant").TapOn(tab.ViewModel.PhoneLaunch);
            // The phone row must dial the item's number.
            await Ui.Eventually(() => Task.FromResult(PhoneDialer.Dialed.Skip(dialed).Contains("+31612345678")));

            // With dialing unsupported, the same row must show the not-supported alert instead of
            // dialing.
            PhoneDialer.IsSupported = false;
            try
            {
                // The previous PhoneLaunch run must finish before the command is tapped again.
                await TabUi.Idle(tab.ViewModel.PhoneLaunch);
                var mark = TabUi.Mark;
                TabUi.Row(tab, "Telefoon klant").TapOn(tab.ViewModel.PhoneLaunch);
                await TabUi.Shown(mark, DialogKind.Alert, AppResource.phone_dialer_not_supported);
            }
            finally
            {
                PhoneDialer.IsSupported = true;
            }
        }

        [Fact]
        public async Task LeavingTheChecklistEditDeletesItsPhotoAndSavesNothing()
        {
            await using var app = await AppHost.Start();
            var tab = await TabUi.OpenTab<CheckListPage>(TabUi.LoadActivity);
            await Ui.Eventually(() => Task.FromResult(TabUi.Items(tab).Count() == 9));
            tab.TapOn(tab.ViewModel.OpenEditCheckListPage);
            var edit = await AppHost.WaitFor<CheckListEditPage>();
            var photo = edit.ViewModel.CheckListItems.Single(x => x.Identifier == "photo_license_plate");
            // A gallery pick is queued with the matching action-sheet choice, so this photo comes
            // from the gallery.
            CrossMedia.Current.GalleryPicks.Enqueue(new[] { TabUi.Photo() });
            UserDialogs.ActionSheetChoices.Enqueue(AppResource.attachmentmenu_add_gallery_photo);
            TabUi.Row(edit, "Foto kenteken").Descendants<View>().Single(x => TouchEffect.GetCommand(x) == edit.ViewModel.TakePicture).Tap();
            await Ui.Eventually(() => Task.FromResult(Guid.TryParse(photo.Value, out _)));
            // The photo is kept as a file in the cache directory, named by its Guid.
            var stored = Path.Combine(FileSystem.CacheDirectory, photo.Value);
            Assert.True(File.Exists(stored));

            // Leaving without saving must delete that file and send no checklist report.
            TabUi.Back();

            await AppHost.WaitFor<PlanningDetailPage>();
            // Deletion is polled because it happens only after the page has been left.
            await Ui.Eventually(() => Task.FromResult(!File.Exists(stored)));
            Assert.Equal(0, await app.ReportCount("checklist"));
        }

        [Fact]
        public async Task TheAttachmentsTabListsFilesAndNotesAndOpensAPhotoAFileAndANote()
        {
            var pdf = Guid.NewGuid();
            await using var app = await AppHost.Start(TabUi.WithPdf(pdf));
            var tab = await TabUi.OpenTab<AttachmentPage>(TabUi.LoadActivity);
            await Ui.Eventually(() => Task.FromResult(TabUi.Items(tab).Count() == 6));
            var items = TabUi.Items(tab).ToList();
            // Row order: the files heading, the photo row labelled with its timestamp, the PDF by
            // name, then the notes heading; the note itself sits at index 4.
            Assert.Equal(new[] { AppResource.attachment_files, "03-06-2024 06:15:00", "werkbon.pdf", AppResource.attachment_notes }, items.Take(4).Select(x => x.Descendants<Label>().First().Text));
            // The photo row's last label shows its size: 321 bytes are shown as 321 B, matching
            // the length of the file opened below.
            Assert.Equal("321 B", items[1].Descendants<Label>().Last().Text);

            var opened = Launcher.OpenedFiles.Count;
            items[1].Tap();
            await Ui.Eventually(() => Task.FromResult(Launcher.OpenedFiles.Count == opened + 1));
            Assert.Equal("image/*", Launcher.OpenedFiles.Last().File.ContentType);
            // The opened photo must be the full 321-byte file, handed over with an image content
            // type.
            Assert.Equal(321, new FileInfo(Launcher.OpenedFiles.Last().File.FullPath).Length);
            // The next row is tapped only after AttachmentItemTab has finished with the previous
            // one.
            await TabUi.Idle(tab.ViewModel.AttachmentItemTab);
            items[2].Tap();
            await Ui.Eventually(() => Task.FromResult(Launcher.OpenedFiles.Count == opened + 2));
            Assert.Equal("werkbon.pdf", Path.GetFileName(Launcher.OpenedFiles.Last().File.FullPath));
            Assert.Equal("%PDF", File.ReadAllText(Launcher.OpenedFiles.Last().File.FullPath));
            await TabUi.Idle(tab.ViewModel.AttachmentItemTab);
            var mark = TabUi.Mark;
            items[4].Tap();
            // Tapping a note shows its text as an alert instead of opening a file.
            await TabUi.Shown(mark, DialogKind.Alert, "Klant is telefonisch bereikbaar tot 17:00");
        }

        [Fact]
        public async Task AnEmptyAttachmentsTabSaysSoAndNothingOpensWithoutMediaPermission()
        {
            await using var app = await AppHost.Start();
            var tab = await TabUi.OpenTab<AttachmentPage>(TabUi.BreakdownActivity);
            await Ui.Eventually(() => Task.FromResult(TabUi.Items(tab).Count() == 4));
            var items = TabUi.Items(tab).ToList();
            // With no files or notes, each heading is followed by a placeholder row, at indices 1
            // and 3.
            Assert.Equal(new[] { AppResource.attachment_no_files, AppResource.attachment_no_notes }, new[] { items[1], items[3] }.Select(x => x.Descendants<Label>().First().Text));

            var mark = TabUi.Mark;
            items[1].Tap();
            // Tapping the file placeholder reports that no file location was found.
            await TabUi.Shown(mark, DialogKind.Alert, AppResource.error_no_file_location_found_for_given_attachtment);
            await TabUi.Idle(tab.ViewModel.AttachmentItemTab);

            // A denied media permission must stop the tap earlier: the permission alert appears
            // and the location error does not.
            Permissions.Statuses[typeof(DriverApp.Droid.PlatformServices.AndroidMediaPermissionsService)] = PermissionStatus.Denied;
            try
            {
                mark = TabUi.Mark;
                items[1].Tap();
                await TabUi.Shown(mark, DialogKind.Alert, AppResource.permission_use_file_storage);
                Assert.DoesNotContain(UserDialogs.Shown.Skip(mark), x => x.Message == AppResource.error_no_file_location_found_for_given_attachtment);
            }
            finally
            {
                // Removing the entry restores the permission fake for other tests.
                Permissions.Statuses.Remove(typeof(DriverApp.Droid.PlatformServices.AndroidMediaPermissionsService));
            }
        }

        [Fact]
        public async Task TheConsignmentNoteTabSavesTheDamageDrawingAndTheSignersSignature()
        {
            await using var app = await AppHost.Start();
            var tab = await TabUi.OpenTab<DamagePage>(TabUi.LoadActivity);
            await Ui.Eventually(() => Task.FromResult(tab.ViewModel.NameSigner == "Jansen"));
            Assert.Equal("m.jansen@example.com", tab.ViewModel.EmailSigner);
            Assert.Contains(tab.Descendants<Label>(), x => x.Text == "Kras op de voorbumper");
            // The signer fields come from the activity, and the existing damage drawing contains a
            // shape centred at these coordinates.
            Assert.Contains("cx=\"25\" cy=\"80\"", tab.ViewModel.DamageSvg);

            tab.TapOn(tab.ViewModel.OpenSetDamageCommand);
            var damage = await AppHost.WaitFor<DamageCanvasPopupPage>();
            damage.Descendants<Picker>().First().SelectedItem = damage.ViewModel.AdditionalDamageOptionList.Single(x => x.Title == AppResource.additonal_damage_option_no);
            damage.Descendants<RadioButton>().Single(x => (string)x.Content == AppResource.consignment_dent).IsChecked = true;
            var canvas = damage.FindByName<SKCanvasView>("CanvasView");
            canvas.InvalidateSurface();
            // The touch lands at the canvas centre, which is stored as x 50 (compared to one
            // decimal place), together with damage type Dent.
            canvas.SendTouch(SKTouchAction.Released, new SKPoint(canvas.CanvasSize.Width / 2, canvas.CanvasSize.Height / 2));
            var mark = TabUi.Mark;
            damage.Descendants<Button>().Single().Tap();

            await TabUi.Shown(mark, DialogKind.Toast, AppResource.consignment_damage_edit_toast_save_success);
            await AppHost.WaitFor<PlanningDetailPage>();
            var stored = (await app.StoredActivity(TabUi.LoadActivity))["damage"];
            Assert.Equal("Dent", (string)stored["damageLocations"].Single()["damageType"]);
            Assert.Equal(50, (double)stored["damageLocations"].Single()["x"], 1);

            tab.TapOn(tab.ViewModel.OpenSignatureSigner);
            var signer = await AppHost.WaitFor<SignerDialogPage>();
            Assert.Equal("m.jansen@example.com", signer.Descendants<Entry>().Last().Text);
            signer.Descendants<Entry>().First().Text = "K. de Boer";
            // The image button opens the signature pad; the signer name typed above is saved
            // together with the autograph.
            signer.Descendants<ImageButton>().Single().SendClicked();
            var pad = await AppHost.WaitFor<SignaturePopupPage>();
            Assert.Equal(AppResource.consignment_autograph, pad.Title);
            // Drawing a stroke gives the pad an image to save.
            pad.FindByName<SignaturePadView>("SignatureView").AddStroke(new[] { new Point(10, 10), new Point(80, 40), new Point(150, 20) });
            pad.FindByName<Button>("SaveButton").Tap();
            // The signer dialog receives the signature asynchronously, so it is polled before the
            // dialog is saved.
            await Ui.Eventually(() => Task.FromResult(signer.ViewModel.SignatureSigner != null));
            signer.Descendants<Button>().Single().Tap();

            await AppHost.WaitFor<PlanningDetailPage>();
            var signature = (await app.StoredActivity(TabUi.LoadActivity))["signature"];
            Assert.Equal("K. de Boer", (string)signature["name"]);
            // The autograph is Base64, and its first four decoded bytes must be the PNG signature.
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, Convert.FromBase64String((string)signature["autograph"]).Take(4));
            await Ui.Eventually(() => Task.FromResult(tab.ViewModel.NameSigner == "K. de Boer" && tab.ViewModel.SignatureSigner != null));
        }

        [Fact]
        public async Task ADamageThatIsNotDamageFreeNeedsARemarkAndAnUncontrollableOneDoesNot()
        {
            await using var app = await AppHost.Start();
            var tab = await TabUi.OpenTab<DamagePage>(TabUi.LoadActivity);
            // Remarks turning non-null shows that the activity has loaded into the tab.
            await Ui.Eventually(() => Task.FromResult(tab.ViewModel.Remarks != null));
            tab.TapOn(tab.ViewModel.OpenSetDamageCommand);
            var damage = await AppHost.WaitFor<DamageCanvasPopupPage>();
            var damageFree = damage.Descendants<Picker>().First();
            var remark = damage.Descendants<Editor>().Single();

            damageFree.SelectedItem = damage.ViewModel.AdditionalDamageOptionList.Single(x => x.Title == AppResource.additonal_damage_option_no);
            Assert.True(remark.IsShown());
            // A remark made only of a space counts as missing when the chosen option needs a
            // remark.
            remark.Text = " ";
            var mark = TabUi.Mark;
            damage.Descendants<Button>().Single().Tap();
            // The save is refused: the incomplete toast appears, the popup stays, and no setdamage
            // report reaches the backend.
            await TabUi.Shown(mark, DialogKind.Toast, AppResource.consignment_damage_incomplete);
            Assert.IsType<DamageCanvasPopupPage>(AppHost.ShownPage);
            Assert.Equal(0, await app.ReportCount("setdamage"));

            // With the uncontrollable option, the same blank remark is accepted and stored
            // unchanged.
            damageFree.SelectedItem = damage.ViewModel.AdditionalDamageOptionList.Single(x => x.Title == AppResource.additonal_damage_option_uncontrollable);
            damage.Descendants<Button>().Single().Tap();
            await AppHost.WaitFor<PlanningDetailPage>();
            var stored = (await app.StoredActivity(TabUi.LoadActivity))["damage"];
            Assert.Equal(" ", (string)stored["remark"]);
            // The tab's DamageFree then reflects the saved option.
            await Ui.Eventually(() => Task.FromResult(tab.ViewModel.DamageFree == DriverApp.Domain.AdditionalDamageOptionTypes.Uncontrollable));
        }

        [Fact]
        public async Task TheSignaturePadSavesTheDriversAutographOnlyWhenDrawnAndSaved()
        {
            await using var app = await AppHost.Start();
            var tab = await TabUi.OpenTab<DamagePage>(TabUi.LoadActivity);
            await Ui.Eventually(() => Task.FromResult(tab.ViewModel.NameSigner != null));

            tab.TapOn(tab.ViewModel.OpenAutographDriver);
            var pad = await AppHost.WaitFor<SignaturePopupPage>();
            Assert.Equal(AppResource.consignment_autograph_driver, pad.Title);
            pad.FindByName<SignaturePadView>("SignatureView").AddStroke(new[] { new Point(10, 10), new Point(90, 60) });
            // Cancelling after drawing must save nothing and return to the detail page.
            pad.FindByName<Button>("CancelButton").Tap();
            await AppHost.WaitFor<PlanningDetailPage>();
            await TabUi.Idle(tab.ViewModel.OpenAutographDriver);

            tab.TapOn(tab.ViewModel.OpenAutographDriver);
            // Waiting for a popup other than the previous instance ensures the new pad is the one
            // being used.
            pad = await AppHost.WaitFor<SignaturePopupPage>(x => x != pad);
            pad.FindByName<Button>("SaveButton").Tap();
            await AppHost.WaitFor<PlanningDetailPage>();
            // Saving an empty pad leaves the user's autograph null.
            Assert.Null((string)(await app.BackendState())["users"].Single(x => (string)x["username"] == "jan")["autograph"]);
            await TabUi.Idle(tab.ViewModel.OpenAutographDriver);

            tab.TapOn(tab.ViewModel.OpenAutographDriver);
            pad = await AppHost.WaitFor<SignaturePopupPage>(x => x != pad);
            pad.FindByName<SignaturePadView>("SignatureView").AddStroke(new[] { new Point(10, 10), new Point(90, 60) });
            var mark = TabUi.Mark;
            pad.FindByName<Button>("SaveButton").Tap();

            // Only a pad that is both drawn on and saved shows the success toast and stores a PNG
            // autograph on the user.
            await TabUi.Shown(mark, DialogKind.Toast, AppResource.consignment_autograph_save_succeeded);
            var autograph = (string)(await app.BackendState())["users"].Single(x => (string)x["username"] == "jan")["autograph"];
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, Convert.FromBase64String(autograph).Take(4));
        }

        [Fact]
        public async Task APullOnTheChecklistAttachmentsAndConsignmentNoteTabsReloadsTheActivityAndEnds()
        {
            await using var app = await AppHost.Start();
            var checklist = await TabUi.OpenTab<CheckListPage>(TabUi.BreakdownActivity);
            // The tab's Parent is the detail page that holds the other tabs and their shared view
            // model.
            var detail = (PlanningDetailPage)checklist.Parent;

            // The same pull check runs in turn on the checklist, attachments and consignment-note
            // tabs of one detail page.
            foreach (var tab in new Page[] { checklist, detail.Children.OfType<AttachmentPage>().Single(), detail.Children.OfType<DamagePage>().Single() })
            {
                detail.CurrentPage = tab;
                var before = detail.ViewModel.Details;
                var refresh = Ui.Pull(tab);
                // A pull counts as finished only when Details has been replaced by a new object,
                // loading has ended and the refresh indicator has stopped.
                await Ui.Eventually(() => Task.FromResult(detail.ViewModel.Details != before && !detail.ViewModel.IsLoading && !refresh.IsRefreshing));
            }
        }

        [Fact]
        public async Task SavingATabsDialogOfflineReportsTheFailureAndKeepsTheDialog()
        {
            await using var app = await AppHost.Start();
            var vehicle = await TabUi.OpenTab<VehiclePage>(TabUi.LoadActivity);
            var detail = (PlanningDetailPage)vehicle.Parent;
            var driver = detail.Children.OfType<DriverPage>().Single();
            var consignment = detail.Children.OfType<DamagePage>().Single();
            await Ui.Eventually(() => Task.FromResult(vehicle.ViewModel.VehicleDetails != null));

            // Opens a tab's dialog, saves it with network access off, and expects the given
            // failure alert while the dialog stays shown. It then restores access, goes back, and
            // waits for the detail page's Load to finish, so the next round starts from a settled
            // page.
            async Task SaveOffline<TDialog>(Page tab, Action open, string failure)
                where TDialog : Page
            {
                detail.CurrentPage = tab;
                open();
                var dialog = await AppHost.WaitFor<TDialog>();
                // Network access is cut only after the dialog is open, so opening it still happens
                // online.
                Connectivity.NetworkAccess = NetworkAccess.None;
                try
                {
                    var mark = TabUi.Mark;
                    // The dialog's last button is tapped as the save.
                    dialog.Descendants<Button>().Last().Tap();
                    await TabUi.Shown(mark, DialogKind.Alert, failure);
                    Assert.Same(dialog, AppHost.ShownPage);
                }
                finally
                {
                    Connectivity.NetworkAccess = NetworkAccess.Internet;
                }

                TabUi.Back();
                await AppHost.WaitFor<PlanningDetailPage>();
                await TabUi.Idle(detail.ViewModel.Load);
            }

            await SaveOffline<VehicleEditPage>(vehicle, () => vehicle.ToolbarItems.Single(x => x.Command == vehicle.ViewModel.OpenEditVehiclePage).Activate(), AppResource.checklist_edit_toast_save_failed);
            await SaveOffline<DriverEditPage>(driver, () => driver.TapOn(driver.ViewModel.OpenEditDriverPage), AppResource.driver_edit_toast_save_failed);
            // The signer and damage dialogs report the general no-connection alert instead of a
            // save-failed message.
            await SaveOffline<SignerDialogPage>(consignment, () => consignment.TapOn(consignment.ViewModel.OpenSignatureSigner), AppResource.no_connection_alert);
            await SaveOffline<DamageCanvasPopupPage>(consignment, () => consignment.TapOn(consignment.ViewModel.OpenSetDamageCommand), AppResource.no_connection_alert);
            // The backend's messages list stays empty after all four offline saves.
            Assert.Empty((await app.BackendState())["messages"]);
        }
    }
}
