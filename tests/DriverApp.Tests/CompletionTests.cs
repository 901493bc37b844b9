using System;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using DriverApp.Resources.Localization;
using DriverApp.Views;
using Newtonsoft.Json.Linq;
using SignaturePad.Forms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;
using static DriverApp.Tests.CompletionUi;

namespace DriverApp.Tests
{
    public class CompletionTests
    {
        // J12: an unload is finished with the status button; without a signature the driver is warned first.
        [Fact]
        public async Task AnUnloadIsReportedDoneWithTheSignatureAddressAfterTheWarning()
        {
            await using var app = await AppHost.Start(Seed(seed =>
            {
                foreach (var item in Activity(seed, Unload)["checklist"]["checklistItems"])
                {
                    item["value"] = "true";
                }
            }));
            var detail = await Open<PlanningDetailPage>(Unload);
            Assert.Equal(AppResource.activitydetails_statusbutton_unloaded, StatusButton(detail).Text);

            await Run(StatusButton(detail));
            Assert.Equal(AppResource.activity_no_signature_dialog_description, UserDialogs.Shown.Last().Message);
            Assert.Empty(await app.Reports(Unload));

            UserDialogs.ConfirmAnswers.Enqueue(true);
            StatusButton(detail).Tap();
            var planning = await AppHost.WaitFor<PlanningPage>();
            var reports = await app.Reports(Unload);
            Assert.Equal(new[] { "signature", "quick-unload-done" }, reports.Select(x => (string)x["report"]));
            Assert.Equal("werkplaats@devries-auto.example", (string)reports[0]["body"]["payLoad"]["email"]);
            Assert.Equal(new[] { "ACTIVITY_RESULT=Completed" }, await app.Answers(Unload, "quick-unload-done"));
            Assert.Equal("Done", (string)Activity(await app.BackendState(), Unload)["status"]);
            await Ui.Loaded(planning);
            Assert.DoesNotContain(Ui.Cards(planning), x => ((DriverApp.Models.PlanningPage.PlanningActivityCardListItem)x.BindingContext).DriverActivity.ActivityId == Guid.Parse(Unload));
        }

        // J12: offline, without a driver's autograph, or with an unfinished checklist nothing is reported.
        [Fact]
        public async Task CompletingWaitsForAConnectionTheDriversAutographAndAValidChecklist()
        {
            await using var app = await AppHost.Start();
            var detail = await Open<PlanningDetailPage>(Unload);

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

            StatusButton(detail).Tap();
            var signature = await AppHost.WaitFor<SignaturePopupPage>();
            Assert.Equal(AppResource.consignment_autograph_driver, signature.Title);
            signature.FindByName<SignaturePadView>("SignatureView").AddStroke(new[] { new Point(10, 10), new Point(120, 40), new Point(200, 15) });
            signature.FindByName<Button>("SaveButton").Tap();
            await AppHost.WaitFor<PlanningDetailPage>();
            await Ui.Eventually(async () => !string.IsNullOrEmpty((string)(await app.BackendState())["users"][0]["autograph"]));

            await Run(StatusButton(detail));
            Assert.Equal(AppResource.error_checklist_not_valid, UserDialogs.Shown.Last().Message);
            Assert.Empty(await app.Reports(Unload));
        }

        // J13: a load's wizard: unload location, the driver's depot pre-selected, comments; the answers go with the done report.
        [Fact]
        public async Task TheLoadWizardAsksTheUnloadLocationTheDepotAndCommentsAndSendsTheAnswers()
        {
            await using var app = await AppHost.Start(Seed(null, Load));
            var detail = await Open<PlanningDetailPage>(Load, "piet", "Piet123!");
            Assert.Equal(AppResource.activitydetails_statusbutton_done, StatusButton(detail).Text);

            StatusButton(detail).Tap();
            var wizard = await Wizard();
            Assert.Equal(AppResource.questions_complete_activity, wizard.Title);
            Assert.Equal(new[] { AppResource.questions_transport_to_interim_location, AppResource.questions_transport_to_destination },
                Question(wizard).Descendants<RadioButton>().Select(x => x.Content));
            Assert.True(Question(wizard).Descendants<RadioButton>().First().IsChecked);
            Assert.False(wizard.FindByName<Button>("PreviousButton").IsVisible);
            Assert.Equal(AppResource.questions_next, wizard.FindByName<Button>("NextButton").Text);

            UserDialogs.ConfirmAnswers.Enqueue(true);
            await Next(wizard);
            var depot = Question(wizard).Descendants<Picker>().Single();
            Assert.Equal("Depot Rotterdam", ((DriverApp.Models.Wizard.OptionValue)depot.SelectedItem).Label);
            Assert.True(wizard.FindByName<Button>("PreviousButton").IsVisible);
            Pick(depot, "Depot Amersfoort");

            await Next(wizard);
            Assert.Equal(AppResource.questions_finish, wizard.FindByName<Button>("NextButton").Text);
            var editors = Question(wizard).Descendants<Editor>().ToList();
            editors[0].Text = "Kraan nodig bij lossen";
            editors[1].Text = "Auto staat in Amersfoort";
            await Next(wizard);

            await AppHost.WaitFor<PlanningPage>();
            Assert.Equal(new[]
            {
                "UNLOAD_LOCATION=TransportToInterimLocation", "ACTIVITY_RESULT=TransportCompleted", "SELECTED_DEPOT=de000000-0000-4000-8000-000000000003",
                "COMMENTS_TO_CUSTOMER=Auto staat in Amersfoort", "INTERNAL_COMMENTS=Kraan nodig bij lossen"
            }, await app.Answers(Load));
        }

        // J13: transport to a destination the activity lacks asks for one first; a wizard left with back reports nothing.
        [Fact]
        public async Task TransportToAMissingDestinationAsksForItAndLeavingTheWizardReportsNothing()
        {
            await using var app = await AppHost.Start(Seed(seed => Activity(seed, Load)["destination"] = null, Load));
            var detail = await Open<PlanningDetailPage>(Load, "piet", "Piet123!");
            StatusButton(detail).Tap();
            var wizard = await Wizard();
            Choose(wizard, AppResource.questions_transport_to_destination);

            var shown = UserDialogs.Shown.Count;
            await Next(wizard);
            Assert.Equal(new[] { AppResource.questions_no_destination_dialog_description, AppResource.activity_no_signature_dialog_description },
                UserDialogs.Shown.Skip(shown).Select(x => x.Message));
            Assert.IsType<DriverApp.ViewModels.Wizard.UnloadLocationQuestionViewModel>(wizard.ViewModel.Wizard.CurrentPage);

            UserDialogs.ConfirmAnswers.Enqueue(true);
            wizard.FindByName<Button>("NextButton").Tap();
            var edit = await AppHost.WaitFor<LocationEditDialogPage>();
            edit.FindByName<Entry>("StreetNameInput").Text = "Slotlaan";
            edit.FindByName<Entry>("HouseNumberInput").Text = "1";
            edit.FindByName<Entry>("CityInput").Text = "Zeist";
            UserDialogs.ConfirmAnswers.Enqueue(true);
            edit.Descendants<Button>().First(x => x.Command == edit.ViewModel.SaveAddressLocationDetails).Tap();
            await Ui.Eventually(() => Task.FromResult(wizard.ViewModel.Wizard.CurrentPage is DriverApp.ViewModels.Wizard.CommentsQuestionViewModel));
            Assert.Equal("Zeist", (string)Activity(await app.BackendState(), Load)["destination"]["location"]["address"]["city"]);

            wizard.SendBackButtonPressed();
            await AppHost.WaitFor<PlanningDetailPage>();
            Assert.Equal(new[] { "finaldestination" }, (await app.Reports(Load)).Select(x => (string)x["report"]));
        }
    }
}
