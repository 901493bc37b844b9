/*
 * Helpers for tests that drive the activity-completion flow in the running app and then read what
 * the fake back end stored. Seed writes an edited copy of seed.json to a fresh temp file and
 * returns options that point the back end at it. Open logs in, taps the activity's planning card
 * and waits until the detail view model has loaded. Run, Appears and Wizard make taps awaitable by
 * watching a command's IsExecuting or the application's PageAppearing event, and MessagesFor and
 * Answers read the messages posted for an activity.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Backend;
using DriverApp.Views;
using Newtonsoft.Json.Linq;
using ReactiveUI.XamForms;
using Xamarin.Forms;

namespace DriverApp.Tests
{
    // Completing an activity: the detail's status button and paper clip, the wizard's pages, and what the back end received.
    internal static class CompletionUi
    {
        public const string Load = "aaaaaaaa-0000-4000-8000-000000000006";
        public const string Unload = "aaaaaaaa-0000-4000-8000-000000000002";
        public const string Breakdown = "aaaaaaaa-0000-4000-8000-000000000003";
        public const string Salvage = "aaaaaaaa-0000-4000-8000-000000000004";
        public const string Im = "aaaaaaaa-0000-4000-8000-000000000005";

        // The seed with changes: given activities started, the users' autographs already stored, and more.
        public static BackendOptions Seed(Action<JObject> edit = null, params string[] started)
        {
            // The seed is read again on each call, so every caller edits its own JObject.
            var seed = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")));
            foreach (var user in seed["users"])
            {
                // Every user gets the same stored autograph before started ids and the edit are
                // applied, so edit can still override it.
                user["autograph"] = Convert.ToBase64String(new byte[] { 1, 2, 3 });
            }

            // Each started id must match exactly one activity, or Activity throws.
            foreach (var id in started)
            {
                Activity(seed, id)["status"] = "Started";
            }

            // edit runs last and sees the autographs and Started statuses already set.
            edit?.Invoke(seed);
            // A GUID in the file name gives each caller its own data file, so back ends started
            // from different seeds never share state.
            var path = Path.Combine(Path.GetTempPath(), "driverapp-seed-" + Guid.NewGuid().ToString("N") + ".json");
            File.WriteAllText(path, seed.ToString());
            return new BackendOptions { DataPath = path };
        }

        /// <summary>
        /// Single throws when the id is missing or duplicated, so a mistyped id fails at once
        /// instead of editing nothing.
        /// </summary>
        public static JToken Activity(JToken state, string id) => state["activities"].Single(x => (string)x["id"] == id);

        public static async Task<T> Open<T>(string activityId, string user = "jan", string password = "Jan123!")
            where T : Page
        {
            var planning = await Ui.LogInToPlanning(user, password);
            // The tap is retried because the planning may still be loading; an
            // InvalidOperationException means try again, any other exception fails the test.
            await Ui.Eventually(() =>
            {
                try
                {
                    Ui.Open(Ui.Card(planning, a => a.ActivityId == Guid.Parse(activityId)));
                    return Task.FromResult(true);
                }
                catch (InvalidOperationException)
                {
                    // The planning is still being (re)loaded: the card is missing or not bound yet.
                    return Task.FromResult(false);
                }
            });
            var page = await AppHost.WaitFor<T>();
            // Both detail view models count as ready only once Details is set and IsLoading is
            // false; any other binding context keeps the wait going, so T must be bound to one of
            // the two.
            await Ui.Eventually(() => Task.FromResult(page.BindingContext switch
            {
                DriverApp.ViewModels.PlanningDetailTabbedPage.PlanningDetailViewModel vm => vm.Details != null && !vm.IsLoading,
                DriverApp.ViewModels.PlanningDetailTabbedPage.PlanningIMDetailViewModel vm => vm.Details != null && !vm.IsLoading,
                _ => false
            }));
            return page;
        }

        /// <summary>
        /// On the regular detail page only the first tab is searched, and the button is found by
        /// its command rather than by a name.
        /// </summary>
        public static Button StatusButton(PlanningDetailPage detail)
            => detail.Children.First().Descendants<Button>().Single(b => b.Command == detail.ViewModel.StatusChange);

        public static Button StatusButton(PlanningIMDetailPage detail)
            => detail.Descendants<Button>().Single(b => b.Command == detail.ViewModel.StatusChange);

        // The paper clip in the title bar.
        public static void TapAttach(Page page)
        {
            // The clip is the only view in the title view with a tap recognizer; SendTapped raises
            // it as a user tap would.
            var clip = NavigationPage.GetTitleView(page).Descendants<View>().Single(x => x.GestureRecognizers.OfType<TapGestureRecognizer>().Any());
            clip.GestureRecognizers.OfType<TapGestureRecognizer>().Single().SendTapped(clip);
        }

        // Chooses an option of the paper clip's menu; done when what the option started has finished.
        public static Task Attach(PlanningDetailPage detail, string option)
        {
            // The choice is queued before the tap so the action sheet it opens is answered from
            // the queue; Run then waits until OpenAttachmentDialog stops executing.
            UserDialogs.ActionSheetChoices.Enqueue(option);
            return Run(detail.ViewModel.OpenAttachmentDialog, () => TapAttach(detail));
        }

        /// <summary>
        /// Android's notification manager, so tests can inspect the notifications the app posted.
        /// </summary>
        public static Android.App.NotificationManager Shade
            => (Android.App.NotificationManager)Android.App.Application.Context.GetSystemService(Android.Content.Context.NotificationService);

        public static string Photo()
        {
            // Each call writes a small fixed file with a .jpg name to its own temp path, for use
            // as a picked photo.
            var path = Path.Combine(Path.GetTempPath(), "driverapp-photo-" + Guid.NewGuid().ToString("N") + ".jpg");
            File.WriteAllBytes(path, new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 1, 2, 3, 0xFF, 0xD9 });
            return path;
        }

        public static async Task<DriverApp.Views.Popups.MultiLinePromptPopup> Prompt()
        {
            // Waits until any popup is on the stack, then casts the topmost; the cast throws if it
            // is not a MultiLinePromptPopup.
            await Ui.Eventually(() => Task.FromResult(Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Any()));
            return (DriverApp.Views.Popups.MultiLinePromptPopup)Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Last();
        }

        // Does what opens a page and returns the page once it has appeared (and its view is activated).
        public static async Task<T> Appears<T>(Action open)
            where T : Page
        {
            // RunContinuationsAsynchronously keeps the awaiting test from resuming inside the
            // PageAppearing handler.
            var appeared = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            void OnAppearing(object sender, Page page)
            {
                // Pages of other types are ignored, and TrySetResult keeps the first matching page
                // if several appear.
                if (page is T shown)
                {
                    appeared.TrySetResult(shown);
                }
            }

            // Subscribing before open() catches a page that appears while open() is still running;
            // finally unsubscribes even when WaitAsync times out after 20 seconds.
            Application.Current.PageAppearing += OnAppearing;
            try
            {
                open();
                return await appeared.Task.WaitAsync(TimeSpan.FromSeconds(20));
            }
            finally
            {
                Application.Current.PageAppearing -= OnAppearing;
            }
        }

        public static async Task<CompleteActivityPage> Wizard(Action open)
        {
            var page = await Appears<CompleteActivityPage>(open);
            // The wizard is ready once its view model has a Wizard and the ViewHost shows a
            // question view.
            await Ui.Eventually(() => Task.FromResult(page.ViewModel.Wizard != null && Question(page) != null));
            return page;
        }

        public static View Question(CompleteActivityPage page) => page.FindByName<ViewModelViewHost>("ViewHost").Content;

        // Taps a button and waits until its command has run.
        public static Task Run(Button button) => Run((ReactiveUI.IReactiveCommand)button.Command, () => button.Tap());

        public static async Task Run(ReactiveUI.IReactiveCommand command, Action tap)
        {
            // The flag follows IsExecuting from the moment of subscription; the wait ends when it
            // reads false, and disposing the subscription stops the tracking.
            var executing = false;
            using (command.IsExecuting.Subscribe(x => executing = x))
            {
                tap();
                await Ui.Eventually(() => Task.FromResult(!executing));
            }
        }

        public static Task Next(CompleteActivityPage page) => Run(page.FindByName<Button>("NextButton"));

        /// <summary>
        /// Radio buttons are matched on Content as a string, and exactly one must match.
        /// </summary>
        public static void Choose(CompleteActivityPage page, string label)
            => Question(page).Descendants<RadioButton>().Single(x => (string)x.Content == label).IsChecked = true;

        /// <summary>
        /// Items are OptionValue objects; exactly one label must match, or Single throws.
        /// </summary>
        public static void Pick(Picker picker, string label)
            => picker.SelectedItem = picker.ItemsSource.Cast<DriverApp.Models.Wizard.OptionValue>().Single(x => x.Label == label);

        public static IEnumerable<string> Labels(Picker picker)
            => picker.ItemsSource.Cast<DriverApp.Models.Wizard.OptionValue>().Select(x => x.Label);

        /// <summary>
        /// Reads the whole back-end state and keeps the messages whose activityId equals the given
        /// id, in stored order.
        /// </summary>
        public static async Task<List<JToken>> MessagesFor(this AppHost app, string activityId)
            => (await app.BackendState())["messages"].Where(x => (string)x["activityId"] == activityId).ToList();

        /// <summary>
        /// Exactly one message with the given report must exist; each answer becomes
        /// questionId=value, so question q1 answered yes gives "q1=yes".
        /// </summary>
        public static async Task<string[]> Answers(this AppHost app, string activityId, string report = "done")
        {
            var done = (await app.MessagesFor(activityId)).Single(x => (string)x["report"] == report);
            return done["body"]["payLoad"]["answers"].Select(x => $"{x["questionId"]}={x["value"]}").ToArray();
        }
    }
}
