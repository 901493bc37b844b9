/*
 * Drives the night planning page and its dialogs the way a dispatcher would. It logs in and waits
 * for the page and its list to settle. It finds order cards by the order id at the end of their
 * web-app URL. It opens the create-order, address and assign dialogs by activating the same
 * toolbar items, touch targets and buttons a user taps. Each wait polls a condition through
 * Ui.Eventually instead of sleeping, and Eventually<T> turns that into a lookup that returns the
 * first non-null match.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DriverApp.ViewModels.NightPlanning;
using DriverApp.Views;
using Xamarin.Forms;

namespace DriverApp.Tests
{
    // The night planning and the other dispatcher and menu pages, as a user sees them.
    internal static class DispatchUi
    {
        /// <summary>
        /// The default credentials are for the account whose login lands on night planning. After
        /// logging in, this waits first for that page to be shown and then for its list to settle.
        /// </summary>
        public static async Task<NightPlanningPage> LogInToNightPlanning(string user = "nadia", string password = "Nadia123!")
        {
            await Ui.LogIn(user, password);
            var page = await AppHost.WaitFor<NightPlanningPage>();
            await Loaded(page);
            return page;
        }

        /// <summary>
        /// The list counts as settled when it is not loading, has items, and has realized one view
        /// per entry in Orders. Without the count check, a test could read cards while the
        /// CollectionView is still filling.
        /// </summary>
        public static Task Loaded(NightPlanningPage page)
            => Ui.Eventually(() => Task.FromResult(!page.ViewModel.IsLoading && page.ViewModel.HasItems && Cards(page).Count == page.ViewModel.Orders.Count));

        /// <summary>
        /// Uses the first CollectionView on the page. It keeps only the realized views bound to a
        /// list item view model, so separators are included here.
        /// </summary>
        public static IReadOnlyList<View> Cards(NightPlanningPage page)
            => page.Descendants<CollectionView>().First().RealizedItems.Where(x => x.BindingContext is NightPlanningListItemViewModel).ToList();

        /// <summary>
        /// Skips separators and matches on the end of WebAppUrl, so an orderId of "42" would also
        /// match a URL ending in "142". SingleOrDefault returns null while the card is not realized
        /// and throws if two cards match.
        /// </summary>
        public static View Card(NightPlanningPage page, string orderId)
            => Cards(page).SingleOrDefault(x => x.BindingContext is NightPlanningListItemViewModel item && !item.IsSeperator && item.WebAppUrl.ToString().EndsWith(orderId));

        // The order's card once the list shows it (the list is rebuilt on every reload).
        public static Task<View> CardOf(NightPlanningPage page, string orderId) => Eventually(() => Card(page, orderId));

        /// <summary>
        /// This is an unchecked cast, so it throws for a view bound to anything else. Views
        /// returned by Card and CardOf always pass it.
        /// </summary>
        public static NightPlanningListItemViewModel Item(View card) => (NightPlanningListItemViewModel)card.BindingContext;

        /// <summary>
        /// Activates the toolbar item bound to CreateOrder. It then waits until the dialog has
        /// loaded, has customer options and its DestinationView has a view model, so EnterAddress
        /// can be used on the dialog right away.
        /// </summary>
        public static async Task<NightPlanningCreateOrderDialogPage> OpenCreateOrder(NightPlanningPage page)
        {
            page.ToolbarItems.Single(x => x.Command == page.ViewModel.CreateOrder).Activate();
            var dialog = await AppHost.WaitFor<NightPlanningCreateOrderDialogPage>();
            await Ui.Eventually(() => Task.FromResult(!dialog.ViewModel.IsLoading && dialog.ViewModel.CustomerOptions.Count > 0
                && dialog.FindByName<DriverApp.Views.ContentViews.LocationView>("DestinationView").ViewModel != null));
            return dialog;
        }

        // Taps the location's pencil and fills the address form of the location dialog.
        public static async Task EnterAddress(DriverApp.Views.ContentViews.LocationView location, string street, string number, string city)
        {
            // The pencil is the last ContentView in the location view that carries a TouchEffect
            // command, so another touch target added after it would be picked instead.
            location.Descendants<ContentView>().Last(x => Xamarin.CommunityToolkit.Effects.TouchEffect.GetCommand(x) != null).Tap();
            var dialog = await AppHost.WaitFor<LocationEditDialogPage>();
            dialog.FindByName<Entry>("StreetNameInput").Text = street;
            dialog.FindByName<Entry>("HouseNumberInput").Text = number;
            dialog.FindByName<Entry>("CityInput").Text = city;
            // The save button is found by its command, not by its text.
            dialog.Descendants<Xamarin.Forms.Button>().Single(x => x.Command == dialog.ViewModel.SaveAddressLocationDetails).Tap();
            // Finishes once the edit dialog is no longer the shown page and the location view
            // model holds a location.
            await Ui.Eventually(() => Task.FromResult(!(AppHost.ShownPage is LocationEditDialogPage) && location.ViewModel.Location != null));
        }

        /// <summary>
        /// Waits for the order's card and taps its visible button bound to that item's
        /// OpenAssignModal. It returns the assign dialog once the dialog stops loading.
        /// </summary>
        public static async Task<NightPlanningAssignDialogPage> OpenAssign(NightPlanningPage page, string orderId)
        {
            var card = await CardOf(page, orderId);
            Button(card, Item(card).OpenAssignModal).Tap();
            var dialog = await AppHost.WaitFor<NightPlanningAssignDialogPage>();
            await Ui.Eventually(() => Task.FromResult(!dialog.ViewModel.IsLoading));
            return dialog;
        }

        /// <summary>
        /// Stores the value inside the predicate, so the caller gets the very object that ended the
        /// wait and not a second lookup that could differ.
        /// </summary>
        public static async Task<T> Eventually<T>(System.Func<T> find)
            where T : class
        {
            T found = null;
            await Ui.Eventually(() => Task.FromResult((found = find()) != null));
            return found;
        }

        // The dialogs shown so far (the app records them from its own threads).
        public static IReadOnlyList<Acr.UserDialogs.ShownDialog> Dialogs
        {
            get
            {
                // Copies the list under a lock on the list itself. Callers get a snapshot they can
                // count and skip through while dialogs are still being added.
                lock (Acr.UserDialogs.UserDialogs.Shown)
                {
                    return Acr.UserDialogs.UserDialogs.Shown.ToList();
                }
            }
        }

        public static void Choose(Picker picker, string shown)
        {
            // If the text is missing, the test fails and lists the picker's items. Without this
            // check, IndexOf would silently set SelectedIndex to -1.
            Xunit.Assert.Contains(shown, picker.Items);
            picker.SelectedIndex = picker.Items.IndexOf(shown);
        }

        /// <summary>
        /// Only visible buttons count, so hidden buttons bound to the same command are ignored.
        /// Single throws if none or several match.
        /// </summary>
        public static Button Button(View card, object command)
            => card.Descendants<Button>().Single(x => x.Command == command && x.IsVisible);
    }
}
