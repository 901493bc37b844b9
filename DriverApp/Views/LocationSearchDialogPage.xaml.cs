/*
 * On each activation, ties list selection to the view model's ItemSelected command, prefills and
 * focuses the search bar from the parameter's name, and passes the Cancel command to
 * CancelOnPopped.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DriverApp.Extensions;
using DriverApp.Resources.Localization;
using DriverApp.ViewModels;
using ReactiveUI;
using ReactiveUI.XamForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LocationSearchDialogPage
    {
        public LocationSearchDialogPage()
        {
            InitializeComponent();

            this.WhenActivated(activation =>
            {
                // Disposed with the activation, so reactivating never stacks subscriptions;
                // selections that aren't LocationSearchResult reach the command as null.
                SearchResults.Events()
                    .ItemSelected
                    .Select(x => x.SelectedItem as Domain.LocationSearchResult)
                    .InvokeCommand(ViewModel!.ItemSelected)
                    .DisposeWith(activation);

                // A null Parameter leaves the search bar empty.
                SearchBar.Text = ViewModel.Parameter?.Name;
                SearchBar.Focus();

                this.CancelOnPopped(ViewModel.Cancel);
            });
        }
    }
}
