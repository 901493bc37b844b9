/*
 * Helpers for tests of the activity detail tabs, built on Ui. OpenTab logs in, waits for the
 * activity's card on the planning list, opens it, waits for the detail page to finish loading and
 * selects the child page of type T. TapOn, Idle, Mark and Shown let a test tap a command, wait for
 * it and check the dialogs it raised. StoredActivity and ReportCount read the stub back end's
 * state. Photo and WithPdf write fresh temp files: an image to pick, and a copy of seed.json with
 * one extra attachment and document, handed to the back end through BackendOptions.DataPath.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Backend;
using DriverApp.Domain;
using DriverApp.Views;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace DriverApp.Tests
{
    // The activity detail's tabs: open one from the start, tap what a user taps there, read back what was shown and stored.
    internal static class TabUi
    {
        /// <summary>
        /// Ids of seeded activities; WithPdf finds LoadActivity in seed.json with Single, so it
        /// throws if the seed lacks it.
        /// </summary>
        public static readonly Guid LoadActivity = Guid.Parse("aaaaaaaa-0000-4000-8000-000000000001");

        public static readonly Guid BreakdownActivity = Guid.Parse("aaaaaaaa-0000-4000-8000-000000000003");

        public static async Task<T> OpenTab<T>(Guid activityId)
            where T : Page
        {
            var planning = await Ui.LogInToPlanning();
            // Card and Open use First, which throws while the card is not yet realized, so the
            // test waits for it here.
            await Ui.Eventually(() => Task.FromResult(Ui.Cards(planning).Any(x => ((DriverApp.Models.PlanningPage.PlanningActivityCardListItem)x.BindingContext).DriverActivity.ActivityId == activityId)));
            Ui.Open(Ui.Card(planning, a => a.ActivityId == activityId));
            var detail = await AppHost.WaitFor<PlanningDetailPage>();
            // Waiting for Details and for IsLoading to clear means the tabs are bound to loaded
            // data before a test reads them.
            await Ui.Eventually(() => Task.FromResult(detail.ViewModel.Details != null && !detail.ViewModel.IsLoading));
            // Single throws unless the detail page has exactly one child page of type T.
            var tab = detail.Children.OfType<T>().Single();
            detail.CurrentPage = tab;
            return tab;
        }

        public static void TapOn(this Element root, ICommand command)
        {
            // Matches the exact command instance, since == on ICommand is reference equality, and
            // takes the first match in depth-first order; First throws if no view carries it.
            var view = root.Descendants<View>().First(x => x.GestureRecognizers.OfType<TapGestureRecognizer>().Any(g => g.Command == command));
            view.GestureRecognizers.OfType<TapGestureRecognizer>().First(g => g.Command == command).SendTapped(view);
        }

        // A command runs once at a time: wait until the last tap on it is done.
        public static Task Idle(ICommand command) => Ui.Eventually(() => Task.FromResult(command.CanExecute(null)));

        /// <summary>
        /// The cast requires the app's main page to be a NavigationPage; the back press goes to its
        /// current top page.
        /// </summary>
        public static void Back() => ((NavigationPage)Application.Current.MainPage).CurrentPage.SendBackButtonPressed();

        /// <summary>
        /// Read before an action and pass to Shown: with Mark at 3, Shown skips those three
        /// dialogs, so only one raised afterwards counts.
        /// </summary>
        public static int Mark => UserDialogs.Shown.Count;

        public static Task Shown(int since, DialogKind kind, string message)
            => Ui.Eventually(() => Task.FromResult(UserDialogs.Shown.Skip(since).Any(x => x.Kind == kind && x.Message == message)));

        // The value shown next to a caption, in the tab's layouts of caption and value.
        public static T Field<T>(this Page page, string caption)
            where T : View
            => page.Descendants<Layout<View>>().First(x => x.Children.OfType<Label>().Any(l => l.Text == caption)).Children.OfType<T>().Last();

        public static bool IsShown(this Element element)
        {
            // Walks up to the root; one invisible ancestor hides the element, and ancestors that
            // are not VisualElements are passed over.
            for (var current = element; current != null; current = current.Parent)
            {
                if (current is VisualElement visual && !visual.IsVisible)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Only rows the CollectionView has realized are returned, not every item of its source.
        /// </summary>
        public static IEnumerable<View> Items(Page page) => page.Descendants<CollectionView>().Single().RealizedItems;

        // The row of a checklist item, found by its caption.
        public static View Row(Page page, string caption)
            => page.Descendants<View>().First(x => x.BindingContext is ChecklistItem && x.Descendants<Label>().Any(l => l.Text == caption));

        /// <summary>
        /// Single throws when no stored activity, or more than one, has this id.
        /// </summary>
        public static async Task<JToken> StoredActivity(this AppHost app, Guid activityId)
            => (await app.BackendState())["activities"].Single(x => (Guid)x["id"] == activityId);

        /// <summary>
        /// A message without a report field casts to null and is not counted.
        /// </summary>
        public static async Task<int> ReportCount(this AppHost app, string report)
            => (await app.BackendState())["messages"].Count(x => (string)x["report"] == report);

        public static string Photo()
        {
            // A new name per call keeps files from different tests apart.
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".jpg");
            File.WriteAllBytes(path, Convert.FromBase64String("/9j/4AAQSkZJRgABAQAAAQABAAD/2wBDAAgGBgcGBQgHBwcJCQgKDBQNDAsLDBkSEw8UHRofHh0aHBwgJC4nICIsIxwcKDcpLDAxNDQ0Hyc5PTgyPC4zNDL/wAALCAABAAEBAREA/8QAFAABAAAAAAAAAAAAAAAAAAAACf/EABQQAQAAAAAAAAAAAAAAAAAAAAD/2gAIAQEAAD8AKp//2Q=="));
            return path;
        }

        // The seeded back end with one more file on the load activity: a PDF the office attached.
        public static BackendOptions WithPdf(Guid documentId)
        {
            // The attachment and the document share documentId, and the document takes the
            // activity's orderId, tying both to the load activity.
            var seed = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")));
            var activity = seed["activities"].Single(x => (Guid)x["id"] == LoadActivity);
            ((JArray)activity["attachments"]).Add(JObject.FromObject(new { documentId, clientFileName = "werkbon.pdf", contentType = "application/pdf", createdAt = "2024-06-03T06:20:00Z", documentType = "Unknown", fileSizeInBytes = 4 }));
            ((JArray)seed["documents"]).Add(JObject.FromObject(new { documentId, orderId = (string)activity["orderId"], activityId = LoadActivity, fileName = "werkbon.pdf", contentType = "application/pdf", createdAt = "2024-06-03T06:20:00Z", data = "JVBERg==" }));
            // Writing a copy to a new temp file leaves the shared seed.json untouched for other
            // tests.
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
            File.WriteAllText(path, seed.ToString());
            return new BackendOptions { DataPath = path };
        }
    }
}
