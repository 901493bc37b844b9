/*
 * Flyout page for the main view model: the constructor hides the navigation bar, wires an empty
 * activation block and shows an empty detail page, appearing recolours the app's navigation bar
 * and the platform status bar before passing on to the view model, and a touch handler closes the
 * flyout.
 */
using ReactiveUI;
using DriverApp.PlatformServices;
using DriverApp.Setup;
using DriverApp.Settings;
using DriverApp.ViewModels;
using ReactiveUI.XamForms;
using System.Reactive.Disposables;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : ReactiveFlyoutPage<MainViewModel>
    {
        public MainPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            this.WhenActivated(d =>
            {
                d(Disposable.Empty);
            });

            // The detail starts as a blank page inside a navigation page.
            Detail = new NavigationPage(new ContentPage());
        }

        protected override async void OnAppearing()
        {
            ((NavigationPage)Application.Current.MainPage).BarBackgroundColor =
                Config.NAVBAR_COLOR_DEFAULT;

            var platformStatusBarService = DependencyInjectionService.Get<IPlatformStatusBarService>();
            platformStatusBarService.SetStatusBarColor(Config.NAVBAR_COLOR_DEFAULT);

            base.OnAppearing();
            if (ViewModel != null)
            {
                // Skipped while no view model is assigned.
                await ViewModel.OnAppearing();
            }
        }

        private void TouchEffect_OnStatusChanged(object sender, TouchStatusChangedEventArgs e)
        {
            // Other touch statuses leave the flyout open.
            if (e.Status == TouchStatus.Completed)
            {
                IsPresented = false;
            }
        }
    }
}
