/*
 * Drives the app's completion flows end to end and checks what reached the backend. The flows are
 * status-button completion of unload, load, breakdown, salvage and IM activities through their
 * wizards, and the attachment menu's notes, photos and empty rides. Each test starts its own
 * AppHost, often with a seed edited for the case, and opens an activity's detail page. It then
 * taps controls and asserts on the dialogs shown, the reports and answers the backend received,
 * and the stored backend state. Confirm and action-sheet answers are queued on UserDialogs before
 * the tap that raises the dialog. Connectivity and permission overrides are static, so finally
 * blocks restore them to keep them from leaking into later steps and tests.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using DriverApp.Resources.Localization;
using DriverApp.Views;
using SignaturePad.Forms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;
using static DriverApp.Tests.CompletionUi;

namespace DriverApp.Tests
{
    public class CompletionTests
    {
        // An unload is finished with the status button; without a signature the driver is warned first.
        [Fact]
        public async Task AnUnloadIsReportedDoneWithTheSignatureAddressAfterTheWarning()
        {
            // Every checklist item is set to true, so the checklist passes and only the missing
            // signature stands in the way.
            await using var app = await AppHost.Start(Seed(seed =>
            {
                foreach (var item in Activity(seed, Unload)["checklist"]["checklistItems"])
                {
                    item["value"] = "true";
                }
            }));
            var detail = await Open<PlanningDetailPage>(Unload);
            Assert.Equal(AppResource.activitydetails_statusbutton_unloaded, StatusButton(detail).Text);

            // With no confirmation queued, the first tap stops at the no-signature warning and
            // reports nothing.
            await Run(StatusButton(detail));
            Assert.Equal(AppResource.activity_no_signature_dialog_description, UserDialogs.Shown.Last().Message);
            Assert.Empty(await app.MessagesFor(Unload));

            // The queued true answers the same warning on the second tap, so completion goes ahead
            // and the planning page opens.
            UserDialogs.ConfirmAnswers.Enqueue(true);
            StatusButton(detail).Tap();
            var planning = await AppHost.WaitFor<PlanningPage>();
            var reports = await app.MessagesFor(Unload);
            // Exactly two reports arrive, in this order: the signature report, whose payload email
            // is checked next, then the done report.
            Assert.Equal(new[] { "signature", "quick-unload-done" }, reports.Select(x => (string)x["report"]));
            Assert.Equal("werkplaats@devries-auto.example", (string)reports[0]["body"]["payLoad"]["email"]);
            Assert.Equal(new[] { "ACTIVITY_RESULT=Completed" }, await app.Answers(Unload, "quick-unload-done"));
            // The backend status Done, together with the card missing from the reloaded planning,
            // shows the activity left the driver's list. Cards are read only after the page has
            // loaded.
            Assert.Equal("Done", (string)Activity(await app.BackendState(), Unload)["status"]);
            await Ui.Loaded(planning);
            Assert.DoesNotContain(Ui.Cards(planning), x => ((DriverApp.Models.PlanningPage.PlanningActivityCardListItem)x.BindingContext).DriverActivity.ActivityId == Guid.Parse(Unload));
        }

        // Offline, without a driver's autograph, or with an unfinished checklist nothing is reported.
        [Fact]
        public async Task CompletingWaitsForAConnectionTheDriversAutographAndAValidChecklist()
        {
            await using var app = await AppHost.Start();
            var detail = await Open<PlanningDetailPage>(Unload);

            // Set offline first, so the tap stops at the connection alert before any autograph or
            // checklist check.
            Connectivity.NetworkAccess = NetworkAccess.None;
            try
            {
                await Run(StatusButton(detail));
                Assert.Equal(AppResource.no_connection_alert, UserDialogs.Shown.Last().Message);
            }
            finally
            {
                Connectivity.NetworkAccess = NetworkAccess.Internet;
            }

            // Back online, the tap opens the autograph popup instead of completing the activity.
            var signature = await Appears<SignaturePopupPage>(() => StatusButton(detail).Tap());
            Assert.Equal(AppResource.consignment_autograph_driver, signature.Title);
            // The three points make a stroke, so the pad has something to save.
            signature.FindByName<SignaturePadView>("SignatureView").AddStroke(new[] { new Point(10, 10), new Point(120, 40), new Point(200, 15) });
            // The save goes through the detail view model's StatusChange. The asserts after it
            // show the popup closed back to the detail page and the autograph reached the backend
            // user.
            await Run(detail.ViewModel.StatusChange, () => signature.FindByName<Button>("SaveButton").Tap());
            Assert.Same(detail, AppHost.ShownPage);
            Assert.False(string.IsNullOrEmpty((string)(await app.BackendState())["users"][0]["autograph"]));

            // With the autograph stored, the unseeded checklist is the remaining block: the
            // checklist error shows and still nothing is reported.
            await Run(StatusButton(detail));
            Assert.Equal(AppResource.error_checklist_not_valid, UserDialogs.Shown.Last().Message);
            Assert.Empty(await app.MessagesFor(Unload));
        }

        // An international round trip goes from arrived straight to completing, as its status button says.
        [Fact]
        public async Task ARoundTripIsCompletedAfterArrivedWithoutAStart()
        {
            // Made an international round trip already at Arrived, so the button reads done and
            // the tap opens the completion wizard directly.
            await using var app = await AppHost.Start(Seed(seed =>
            {
                Activity(seed, Load)["jobType"] = "InternationalRoundTrip";
                Activity(seed, Load)["status"] = "Arrived";
            }));
            var detail = await Open<PlanningDetailPage>(Load, "piet", "Piet123!");
            Assert.Equal(AppResource.activitydetails_statusbutton_done, StatusButton(detail).Text);

            // Only the opening of the wizard is checked; an unfinished wizard reports nothing.
            await Wizard(() => StatusButton(detail).Tap());
            Assert.Empty(await app.MessagesFor(Load));
        }

        // A load's wizard: unload location, the driver's depot pre-selected, comments; the answers go with the done report.
        [Fact]
        public async Task TheLoadWizardAsksTheUnloadLocationTheDepotAndCommentsAndSendsTheAnswers()
        {
            await using var app = await AppHost.Start(Seed(null, Load));
            var detail = await Open<PlanningDetailPage>(Load, "piet", "Piet123!");
            Assert.Equal(AppResource.activitydetails_statusbutton_done, StatusButton(detail).Text);

            var wizard = await Wizard(() => StatusButton(detail).Tap());
            Assert.Equal(AppResource.questions_complete_activity, wizard.Title);
            Assert.Equal(new[] { AppResource.questions_transport_to_interim_location, AppResource.questions_transport_to_destination },
                Question(wizard).Descendants<RadioButton>().Select(x => x.Content));
            // The interim-location option starts checked, and it becomes
            // UNLOAD_LOCATION=TransportToInterimLocation in the answers.
            Assert.True(Question(wizard).Descendants<RadioButton>().First().IsChecked);
            // The first page has no back button, and its forward button reads next, not finish.
            Assert.False(wizard.FindByName<Button>("PreviousButton").IsVisible);
            Assert.Equal(AppResource.questions_next, wizard.FindByName<Button>("NextButton").Text);

            // Leaving the first page raises the no-signature confirmation, as the
            // missing-destination test shows; the queued true lets the wizard move on.
            UserDialogs.ConfirmAnswers.Enqueue(true);
            await Next(wizard);
            var depot = Question(wizard).Descendants<Picker>().Single();
            // The depot picker starts on a preselected depot. Picking another changes
            // SELECTED_DEPOT, which the expected answers give as that depot's id.
            Assert.Equal("Depot Rotterdam", ((DriverApp.Models.Wizard.OptionValue)depot.SelectedItem).Label);
            Assert.True(wizard.FindByName<Button>("PreviousButton").IsVisible);
            Pick(depot, "Depot Amersfoort");

            await Next(wizard);
            // On the last page the forward button reads finish.
            Assert.Equal(AppResource.questions_finish, wizard.FindByName<Button>("NextButton").Text);
            // The first editor holds the internal comments and the second the comments to the
            // customer, as the expected answers show.
            var editors = Question(wizard).Descendants<Editor>().ToList();
            editors[0].Text = "Kraan nodig bij lossen";
            editors[1].Text = "Auto staat in Amersfoort";
            await Next(wizard);

            await AppHost.WaitFor<PlanningPage>();
            // Answers arrive in this fixed order. ACTIVITY_RESULT is derived from the wizard, not
            // typed, and the depot is sent as its id rather than its label.
            Assert.Equal(new[]
            {
                "UNLOAD_LOCATION=TransportToInterimLocation", "ACTIVITY_RESULT=TransportCompleted", "SELECTED_DEPOT=de000000-0000-4000-8000-000000000003",
                "COMMENTS_TO_CUSTOMER=Auto staat in Amersfoort", "INTERNAL_COMMENTS=Kraan nodig bij lossen"
            }, await app.Answers(Load));
        }

        // Transport to a destination the activity lacks asks for one first; a wizard left with back reports nothing.
        [Fact]
        public async Task TransportToAMissingDestinationAsksForItAndLeavingTheWizardReportsNothing()
        {
            // The Load's destination is removed, so choosing transport to the destination has no
            // address to use.
            await using var app = await AppHost.Start(Seed(seed => Activity(seed, Load)["destination"] = null, Load));
            var detail = await Open<PlanningDetailPage>(Load, "piet", "Piet123!");
            var wizard = await Wizard(() => StatusButton(detail).Tap());
            Choose(wizard, AppResource.questions_transport_to_destination);

            // Counting the dialogs first lets the check below see only the ones raised by this
            // Next.
            var shown = UserDialogs.Shown.Count;
            await Next(wizard);
            // Both messages show in order. With no confirmation queued, the wizard stays on the
            // unload-location page.
            Assert.Equal(new[] { AppResource.questions_no_destination_dialog_description, AppResource.activity_no_signature_dialog_description },
                UserDialogs.Shown.Skip(shown).Select(x => x.Message));
            Assert.IsType<DriverApp.ViewModels.Wizard.UnloadLocationQuestionViewModel>(wizard.ViewModel.Wizard.CurrentPage);

            // With a true queued, the next tap opens the location editor, where street, number and
            // city are filled in.
            UserDialogs.ConfirmAnswers.Enqueue(true);
            var edit = await Appears<LocationEditDialogPage>(() => wizard.FindByName<Button>("NextButton").Tap());
            edit.FindByName<Entry>("StreetNameInput").Text = "Slotlaan";
            edit.FindByName<Entry>("HouseNumberInput").Text = "1";
            edit.FindByName<Entry>("CityInput").Text = "Zeist";
            // A second true answers the confirmation raised by saving the address.
            UserDialogs.ConfirmAnswers.Enqueue(true);
            edit.Descendants<Button>().First(x => x.Command == edit.ViewModel.SaveAddressLocationDetails).Tap();
            // After the save, the wizard moves on to the comments page and the new city is stored
            // on the backend activity.
            await Ui.Eventually(() => Task.FromResult(wizard.ViewModel.Wizard.CurrentPage is DriverApp.ViewModels.Wizard.CommentsQuestionViewModel));
            Assert.Equal("Zeist", (string)Activity(await app.BackendState(), Load)["destination"]["location"]["address"]["city"]);

            // Back leaves the wizard for the detail page. The only report is the destination saved
            // through the editor; no done report is sent.
            wizard.SendBackButtonPressed();
            await AppHost.WaitFor<PlanningDetailPage>();
            Assert.Equal(new[] { "finaldestination" }, (await app.MessagesFor(Load)).Select(x => (string)x["report"]));
        }

        // Breakdown to the depot: the unsuccessful causes, cause and solution required, comments required for "Anders".
        [Fact]
        public async Task TheBreakdownWizardRequiresACauseItsSolutionAndCommentsForAnOtherCause()
        {
            // Only the first checklist item is set to true.
            await using var app = await AppHost.Start(Seed(seed => Activity(seed, Breakdown)["checklist"]["checklistItems"][0]["value"] = "true", Breakdown));
            var detail = await Open<PlanningDetailPage>(Breakdown);
            var wizard = await Wizard(() => StatusButton(detail).Tap());
            Assert.Equal(new[]
            {
                AppResource.questions_breakdownassistance_successful, AppResource.questions_breakdownassistance_depot, AppResource.questions_breakdownassistance_finaldestination,
                AppResource.questions_breakdownassistance_without_repair_attempt, AppResource.questions_breakdownassistance_second_salvor
            }, Question(wizard).Descendants<RadioButton>().Select(x => x.Content));
            // Choosing the depot outcome leads to the depot page, whose answer is sent as
            // SELECTED_DEPOT; the true answers the confirmation raised on leaving the first page.
            Choose(wizard, AppResource.questions_breakdownassistance_depot);
            UserDialogs.ConfirmAnswers.Enqueue(true);
            await Next(wizard);
            Assert.Equal("Depot Utrecht", ((DriverApp.Models.Wizard.OptionValue)Question(wizard).Descendants<Picker>().Single().SelectedItem).Label);

            await Next(wizard);
            var pickers = Question(wizard).Descendants<Picker>().ToList();
            // Only the causes for an unsuccessful assistance are offered; the expected list also
            // fixes their order.
            Assert.Equal(new[] { "Anders, zie toelichting", "Motorschade" }, Labels(pickers[0]));
            // Dialogs are counted here, so the final check covers only this stretch.
            var shown = UserDialogs.Shown.Count;
            // Next with no cause stays on the cause-and-solution page.
            await Next(wizard);
            Assert.IsType<DriverApp.ViewModels.Wizard.CauseAndSolutionQuestionViewModel>(wizard.ViewModel.Wizard.CurrentPage);
            Pick(pickers[0], "Anders, zie toelichting");
            // Choosing the other-cause option disables the solution picker, so no solution can be
            // given for it.
            Assert.False(pickers[1].IsEnabled);
            await Next(wizard);
            // The asterisk marks the customer comments as required for that cause, and the empty
            // comments are then refused with an alert.
            Assert.True(Question(wizard).Descendants<Label>().Single(x => x.Text == "*").IsVisible);
            await Next(wizard);
            Assert.Equal(AppResource.questions_comments_to_customer_required, UserDialogs.Shown.Last().Message);
            Assert.IsType<DriverApp.ViewModels.Wizard.CommentsQuestionViewModel>(wizard.ViewModel.Wizard.CurrentPage);

            // Going back keeps the cause page's pickers, which are re-read here to pick a real
            // cause.
            await Run(wizard.FindByName<Button>("PreviousButton"));
            pickers = Question(wizard).Descendants<Picker>().ToList();
            Pick(pickers[0], "Motorschade");
            // A real cause enables the solution picker, and Next without a solution stays on the
            // page.
            Assert.True(pickers[1].IsEnabled);
            await Next(wizard);
            Assert.IsType<DriverApp.ViewModels.Wizard.CauseAndSolutionQuestionViewModel>(wizard.ViewModel.Wizard.CurrentPage);
            Pick(pickers[1], "Transport naar garage");
            await Next(wizard);
            // With a real cause the asterisk is hidden, so empty comments pass and are sent as
            // empty values.
            Assert.False(Question(wizard).Descendants<Label>().Single(x => x.Text == "*").IsVisible);
            await Next(wizard);

            await AppHost.WaitFor<PlanningPage>();
            Assert.Equal(new[]
            {
                "ACTIVITY_RESULT=ToSafeLocation", "SELECTED_DEPOT=de000000-0000-4000-8000-000000000001", "CAUSE_TYPE=Motorschade",
                "CARRIED_OUT_ACTIVITIES=Transport naar garage", "COMMENTS_TO_CUSTOMER=", "INTERNAL_COMMENTS="
            }, await app.Answers(Breakdown));
            // The required-comments alert appears exactly once since the count: at the
            // empty-comments step, not at the later finish.
            Assert.Single(UserDialogs.Shown.Skip(shown), x => x.Kind == DialogKind.Alert && x.Message == AppResource.questions_comments_to_customer_required);
        }

        // After a successful assistance the cause page offers the successful causes, the activity's own cause chosen.
        [Fact]
        public async Task ASuccessfulBreakdownAssistanceOffersTheSuccessfulCausesWithTheActivitysCause()
        {
            await using var app = await AppHost.Start(Seed(seed => Activity(seed, Breakdown)["checklist"]["checklistItems"][0]["value"] = "true", Breakdown));
            var detail = await Open<PlanningDetailPage>(Breakdown);
            Assert.Equal(AppResource.planning_activitytype_breakdownassistance, detail.ViewModel.NavigationBarTitleJobType);
            var wizard = await Wizard(() => StatusButton(detail).Tap());
            Choose(wizard, AppResource.questions_breakdownassistance_successful);
            UserDialogs.ConfirmAnswers.Enqueue(true);
            await Next(wizard);

            var pickers = Question(wizard).Descendants<Picker>().ToList();
            // A successful assistance offers the successful causes. The first picker starts on the
            // activity's own cause, which becomes CAUSE_TYPE without being picked again.
            Assert.Equal(new[] { "Accu leeg", "Anders", "Lekke band" }, Labels(pickers[0]));
            Assert.Equal("Accu leeg", ((DriverApp.Models.Wizard.OptionValue)pickers[0].SelectedItem).Label);
            Pick(pickers[1], "Accu vervangen");
            // The first Next leaves the cause page; the second finishes the comments page with
            // empty comments.
            await Next(wizard);
            await Next(wizard);

            await AppHost.WaitFor<PlanningPage>();
            Assert.Equal(new[] { "ACTIVITY_RESULT=WithinSecurityPerimeter", "CAUSE_TYPE=Accu leeg", "CARRIED_OUT_ACTIVITIES=Accu vervangen", "COMMENTS_TO_CUSTOMER=", "INTERNAL_COMMENTS=" }, await app.Answers(Breakdown));
        }

        // A salvage whose order still has a transport offers only the depot; the cause must be chosen.
        [Fact]
        public async Task TheSalvageWizardOffersOnlyTheDepotBeforeATransportAndRequiresACause()
        {
            // The salvage's causeType is cleared, so the cause picker starts with nothing chosen.
            await using var app = await AppHost.Start(Seed(seed => Activity(seed, Salvage)["causeType"] = null, Salvage));
            var detail = await Open<PlanningDetailPage>(Salvage);
            var wizard = await Wizard(() => StatusButton(detail).Tap());
            // Only the depot outcome is offered, which gives ACTIVITY_RESULT=TransportToDepot.
            Assert.Equal(new[] { AppResource.questions_salvage_depot }, Question(wizard).Descendants<RadioButton>().Select(x => x.Content));
            UserDialogs.ConfirmAnswers.Enqueue(true);
            await Next(wizard);
            Assert.IsType<DriverApp.ViewModels.Wizard.SelectDepotQuestionViewModel>(wizard.ViewModel.Wizard.CurrentPage);
            // The preselected depot is accepted as is.
            await Next(wizard);

            var cause = Question(wizard).Descendants<Picker>().Single();
            Assert.Equal(new[] { "Anders", "Ongeval", "Pech", "Te water geraakt" }, Labels(cause));
            // Next with no cause chosen stays on the cause page.
            await Next(wizard);
            Assert.IsType<DriverApp.ViewModels.Wizard.CauseQuestionViewModel>(wizard.ViewModel.Wizard.CurrentPage);
            Pick(cause, "Te water geraakt");
            await Next(wizard);
            // The first editor is the internal comments, as INTERNAL_COMMENTS in the expected
            // answers shows.
            Question(wizard).Descendants<Editor>().First().Text = "Kraan ingezet";
            await Next(wizard);

            await AppHost.WaitFor<PlanningPage>();
            Assert.Equal(new[]
            {
                "ACTIVITY_RESULT=TransportToDepot", "SELECTED_DEPOT=de000000-0000-4000-8000-000000000001", "CAUSE_TYPE=Te water geraakt",
                "COMMENTS_TO_CUSTOMER=", "INTERNAL_COMMENTS=Kraan ingezet"
            }, await app.Answers(Salvage));
        }

        // An IM activity: en route, arrived, then the IM wizard (cause type required, a plate per vehicle) and back to planning.
        [Fact]
        public async Task AnImActivityIsReportedThroughItsStatusButtonAndTheImWizard()
        {
            await using var app = await AppHost.Start();
            var detail = await Open<PlanningIMDetailPage>(Im);
            Assert.Equal("IM-2024-0612 - EXP-55120", detail.ViewModel.CaseReference);
            // Button texts on the IM page are upper case, so each comparison upper-cases the
            // resource.
            Assert.Equal(AppResource.activitydetails_statusbutton_enroute.ToUpper(), StatusButton(detail).Text);

            await Run(StatusButton(detail));
            // The status change is asynchronous, so the test waits for the button text before
            // tapping again.
            await Ui.Eventually(() => Task.FromResult(StatusButton(detail).Text == AppResource.activitydetails_statusbutton_arrived.ToUpper()));
            await Run(StatusButton(detail));
            // Each tap sends one report, in order: en route, then arrived.
            Assert.Equal(new[] { "enroute", "arrived" }, (await app.MessagesFor(Im)).Select(x => (string)x["report"]));
            await Ui.Eventually(() => Task.FromResult(StatusButton(detail).Text == AppResource.activitydetails_statusbutton_done.ToUpper()));

            var wizard = await Wizard(() => StatusButton(detail).Tap());
            Assert.Equal(AppResource.im_report_situation, wizard.Title);
            var pickers = Question(wizard).Descendants<Picker>().ToList();
            // The cause picker starts on its make-a-choice entry, which Next refuses with the
            // no-cause-type alert.
            Assert.Equal(AppResource.questions_cause_type_make_a_choice, ((DriverApp.Models.Wizard.OptionValue)pickers[0].SelectedItem).Label);
            await Next(wizard);
            Assert.Equal(AppResource.questions_no_causetype, UserDialogs.Shown.Last().Message);

            Pick(pickers[0], AppResource.questions_cause_type_accident);
            // Choosing 2 vehicles gives two enabled plate entries on the next page, which is the
            // last one.
            Pick(pickers[1], "2");
            await Next(wizard);
            var plates = Question(wizard).Descendants<CollectionView>().Single().RealizedItems.SelectMany(x => x.Descendants<Entry>()).ToList();
            Assert.Equal(2, plates.Count);
            Assert.All(plates, x => Assert.True(x.IsEnabled));
            Assert.Equal(AppResource.questions_finish, wizard.FindByName<Button>("NextButton").Text);
            // Only the first plate is filled, and the answer lists just that plate.
            plates[0].Text = "AB-12-CD";
            await Next(wizard);

            await AppHost.WaitFor<PlanningPage>();
            Assert.Equal(new[] { "IM_CAUSE_TYPE=Accident", "licenseplates=AB-12-CD" }, await app.Answers(Im));
            Assert.Equal("Done", (string)Activity(await app.BackendState(), Im)["status"]);
        }

        // An IM activity whose finish cannot be reported stays open with a toast.
        [Fact]
        public async Task AnImActivityThatCannotBeFinishedStaysOpen()
        {
            await using var app = await AppHost.Start(Seed(null, Im));
            var detail = await Open<PlanningIMDetailPage>(Im);
            var wizard = await Wizard(() => StatusButton(detail).Tap());
            var pickers = Question(wizard).Descendants<Picker>().ToList();
            Pick(pickers[0], AppResource.questions_cause_type_accident);
            Pick(pickers[1], "1");
            await Next(wizard);
            Question(wizard).Descendants<CollectionView>().Single().RealizedItems.SelectMany(x => x.Descendants<Entry>()).Single().Text = "AB-12-CD";
            var shown = UserDialogs.Shown.Count;

            // The network goes off only for the finishing tap, so every earlier page works as
            // usual.
            Connectivity.NetworkAccess = NetworkAccess.None;
            try
            {
                await Next(wizard);
                // The failure shows as a toast, not an alert; it is awaited because it appears
                // asynchronously.
                await Ui.Eventually(() => Task.FromResult(UserDialogs.Shown.Skip(shown).Any(x => x.Kind == DialogKind.Toast && x.Message == AppResource.no_connection_alert)));
            }
            finally
            {
                Connectivity.NetworkAccess = NetworkAccess.Internet;
            }

            // The detail page stays shown and no report reached the backend.
            Assert.Same(detail, AppHost.ShownPage);
            Assert.Empty(await app.MessagesFor(Im));
        }

        // The IM paper clip offers only the empty ride; confirmed with a comment it is reported and the planning shown.
        [Fact]
        public async Task AnImActivityIsReportedAsAnEmptyRideWithAComment()
        {
            await using var app = await AppHost.Start();
            var detail = await Open<PlanningIMDetailPage>(Im);
            // The choice is queued before the paper clip tap, so the action sheet answers with the
            // empty ride.
            UserDialogs.ActionSheetChoices.Enqueue(AppResource.emptyridemenu_title);
            TapAttach(detail);
            var prompt = await Prompt();
            // The sheet offers only the empty ride and cancel.
            Assert.Equal(new[] { AppResource.emptyridemenu_title, AppResource.attachment_sheet_cancel_dialog }, UserDialogs.Shown.Last(x => x.Kind == DialogKind.ActionSheet).Buttons);
            prompt.FindByName<Editor>("Editor").Text = "Voertuig was al weg";
            prompt.FindByName<Button>("ConfirmButton").Tap();

            await AppHost.WaitFor<PlanningPage>();
            var report = (await app.MessagesFor(Im)).Single();
            Assert.Equal("im-emptyride", (string)report["report"]);
            // The payload is the comment text itself, not an object, and the activity ends as
            // Done.
            Assert.Equal("Voertuig was al weg", (string)report["body"]["payLoad"]);
            Assert.Equal("Done", (string)Activity(await app.BackendState(), Im)["status"]);
        }

        // A note from the paper clip is stored; an empty or a cancelled note is not sent.
        [Fact]
        public async Task ANoteIsStoredAndAnEmptyOrCancelledNoteIsNot()
        {
            await using var app = await AppHost.Start();
            var detail = await Open<PlanningDetailPage>(Salvage);

            // Attach is started inside the lambda and kept, then awaited after the dialog's button
            // closes the note.
            Task attaching = null;
            var note = await Appears<MultilineDialogPage>(() => attaching = Attach(detail, AppResource.attachmentmenu_add_note));
            Assert.Equal(AppResource.attachmentmenu_add_note, note.Title);
            Assert.Equal(AppResource.add_note_placeholder, note.FindByName<Editor>("Editor").Placeholder);
            note.FindByName<Editor>("Editor").Text = "Sleutel ligt bij de politie";
            note.Descendants<Button>().Single().Tap();
            await attaching;
            // The note's text is stored as the activity's only comment.
            Assert.Equal("Sleutel ligt bij de politie", (string)Activity(await app.BackendState(), Salvage)["comments"].Single()["text"]);

            (await Appears<MultilineDialogPage>(() => attaching = Attach(detail, AppResource.attachmentmenu_add_note))).Descendants<Button>().Single().Tap();
            // The second note is confirmed with no text and the third is left with back; neither
            // is sent.
            await attaching;
            (await Appears<MultilineDialogPage>(() => attaching = Attach(detail, AppResource.attachmentmenu_add_note))).SendBackButtonPressed();
            await attaching;
            // Only the first note produced a comment report, and the detail page is still shown.
            Assert.Single((await app.MessagesFor(Salvage)).Where(x => (string)x["report"] == "comment"));
            Assert.Same(detail, AppHost.ShownPage);
        }

        // Gallery photos and camera shots are uploaded in batches by the upload foreground service.
        [Fact]
        public async Task PhotosFromTheGalleryAndTheCameraAreUploadedByTheForegroundService()
        {
            await using var app = await AppHost.Start();
            var detail = await Open<PlanningDetailPage>(Salvage);
            var photos = Enumerable.Range(0, 3).Select(_ => Photo()).ToArray();
            // Notifications posted before this test are skipped by counting them first.
            var posted = Shade.Posted.Count;

            // The two gallery photos are picked together as one batch.
            Plugin.Media.CrossMedia.Current.GalleryPicks.Enqueue(new[] { photos[0], photos[1] });
            await Attach(detail, AppResource.attachmentmenu_add_gallery_photo);
            await Ui.Eventually(async () => Activity(await app.BackendState(), Salvage)["attachments"].Count() == 2);
            // Two shots are queued, one of them reusing a gallery photo; the notification counts
            // below show one camera attach uploads both as a batch of two.
            Plugin.Media.CrossMedia.Current.CameraShots.Enqueue(photos[2]);
            Plugin.Media.CrossMedia.Current.CameraShots.Enqueue(photos[0]);
            await Attach(detail, AppResource.attachmentmenu_take_photo_with_camera);
            await Ui.Eventually(async () => Activity(await app.BackendState(), Salvage)["attachments"].Count() == 4);

            var state = await app.BackendState();
            Assert.All(Activity(state, Salvage)["attachments"], x => Assert.Equal("Photo", (string)x["documentType"]));
            // Each batch posts one uploading notification, and the test reads the number after the
            // last slash in its text, before the closing parenthesis. Two batches of two give 2,
            // 2.
            Assert.Equal(new[] { 2, 2 }, Shade.Posted.Skip(posted).Select(x => x.Notification)
                .Where(x => x.ContentTitle == AppResource.dialog_uploading_title).Select(x => x.ContentText)
                .Select(x => int.Parse(x.Split('/').Last().TrimEnd(')'))));
            // The service is no longer running once both batches are done.
            await Ui.Eventually(() => Task.FromResult(!Android.App.Service.Running.OfType<DriverApp.Droid.ForegroundServices.UploadImagesForegroundService>().Any()));
        }

        // Without the storage or the camera permission nothing is picked or uploaded.
        [Fact]
        public async Task PhotosNeedTheStorageAndCameraPermissions()
        {
            await using var app = await AppHost.Start();
            var detail = await Open<PlanningDetailPage>(Salvage);
            Plugin.Media.CrossMedia.Current.GalleryPicks.Enqueue(new[] { Photo() });
            Plugin.Media.CrossMedia.Current.CameraShots.Enqueue(Photo());
            try
            {
                // Denying the media permissions service blocks the gallery pick with the file
                // storage message.
                Permissions.Statuses[typeof(DriverApp.Droid.PlatformServices.AndroidMediaPermissionsService)] = PermissionStatus.Denied;
                await Attach(detail, AppResource.attachmentmenu_add_gallery_photo);
                Assert.Equal(AppResource.permission_use_file_storage, UserDialogs.Shown.Last().Message);
                // Clearing the statuses grants storage again, so only the camera is denied next.
                Permissions.Statuses.Clear();
                Permissions.Statuses[typeof(Permissions.Camera)] = PermissionStatus.Denied;
                await Attach(detail, AppResource.attachmentmenu_take_photo_with_camera);
                Assert.Equal(AppResource.permission_use_camera, UserDialogs.Shown.Last().Message);
            }
            finally
            {
                // The media queues are emptied too, so unused picks and shots cannot feed later
                // tests.
                Permissions.Statuses.Clear();
                Plugin.Media.CrossMedia.Current.GalleryPicks.Clear();
                Plugin.Media.CrossMedia.Current.CameraShots.Clear();
            }

            // Neither attach added an attachment.
            Assert.Empty(Activity(await app.BackendState(), Salvage)["attachments"]);
        }

        // The empty ride is confirmed in a prompt; cancelled nothing is sent, confirmed it is reported and the planning shown.
        [Fact]
        public async Task AnEmptyRideIsReportedOnlyWhenConfirmed()
        {
            await using var app = await AppHost.Start();
            var detail = await Open<PlanningDetailPage>(Salvage);

            // Attach is kept but not awaited, since it waits on the prompt that is answered next.
            var attaching = Attach(detail, AppResource.emptyridemenu_title);
            var prompt = await Prompt();
            Assert.Equal(AppResource.emptyride_confirmation, prompt.FindByName<Label>("TextLabel").Text);
            Assert.Equal(AppResource.emptyride_confirmation_no, prompt.FindByName<Button>("CancelButton").Text);
            // Text typed before cancelling is not sent: the backend gets no message.
            prompt.FindByName<Editor>("Editor").Text = "Toch niet";
            prompt.FindByName<Button>("CancelButton").Tap();
            await attaching;
            Assert.Empty(await app.MessagesFor(Salvage));

            attaching = Attach(detail, AppResource.emptyridemenu_title);
            (await Prompt()).FindByName<Button>("ConfirmButton").Tap();
            // Confirming sends an emptyride report, opens the planning and marks the activity
            // Done.
            await AppHost.WaitFor<PlanningPage>();
            Assert.Equal("emptyride", (string)(await app.MessagesFor(Salvage)).Single()["report"]);
            Assert.Equal("Done", (string)Activity(await app.BackendState(), Salvage)["status"]);
        }

        // Offline a note is refused with an alert, a photo upload ends in a failure notification that retries it when touched, and the empty ride in a toast.
        [Fact]
        public async Task OfflineTheAttachmentMenuTellsWhatWasNotSent()
        {
            await using var app = await AppHost.Start();
            var detail = await Open<PlanningDetailPage>(Salvage);
            var posted = Shade.Posted.Count;
            Connectivity.NetworkAccess = NetworkAccess.None;
            try
            {
                Task attaching = null;
                // A mark is taken before each step, so TabUi.Shown checks for the dialog raised by
                // that step.
                var mark = TabUi.Mark;
                var note = await Appears<MultilineDialogPage>(() => attaching = Attach(detail, AppResource.attachmentmenu_add_note));
                note.FindByName<Editor>("Editor").Text = "Geen bereik";
                note.Descendants<Button>().Single().Tap();
                await attaching;
                await TabUi.Shown(mark, DialogKind.Alert, AppResource.no_connection_alert);

                Plugin.Media.CrossMedia.Current.GalleryPicks.Enqueue(new[] { Photo() });
                await Attach(detail, AppResource.attachmentmenu_add_gallery_photo);
                // Offline, the single-photo upload fails and posts a failure notification titled
                // with 1 of 1.
                await Ui.Eventually(() => Task.FromResult(Shade.Posted.Skip(posted).Any(x => x.Notification.ContentTitle == string.Format(AppResource.error_upload_image_x_from_y_title, 1, 1))));

                mark = TabUi.Mark;
                attaching = Attach(detail, AppResource.emptyridemenu_title);
                (await Prompt()).FindByName<Button>("ConfirmButton").Tap();
                await attaching;
                // The empty ride fails with a toast rather than an alert.
                await TabUi.Shown(mark, DialogKind.Toast, AppResource.no_connection_alert);
            }
            finally
            {
                Connectivity.NetworkAccess = NetworkAccess.Internet;
            }

            // Nothing was sent while offline, and the detail page is still shown.
            Assert.Same(detail, AppHost.ShownPage);
            Assert.Empty(await app.MessagesFor(Salvage));

            // Touching the failed upload's notification uploads the photo again, now online.
            Shade.Posted.Skip(posted).Single(x => x.Notification.ContentTitle == string.Format(AppResource.error_upload_image_x_from_y_title, 1, 1)).Notification.ContentIntent.Send();
            // Sending the notification's PendingIntent restarts the service with the failed image,
            // which is now stored as the one attachment.
            await Ui.Eventually(async () => Activity(await app.BackendState(), Salvage)["attachments"].Count() == 1);
            // The retried batch ends with the service stopped.
            await Ui.Eventually(() => Task.FromResult(!Android.App.Service.Running.OfType<DriverApp.Droid.ForegroundServices.UploadImagesForegroundService>().Any()));
        }
    }
}
