/*
 * Shows a detail page whose view model loads on activation. The navigation bar and platform status
 * bar are kept in the priority color when the page appears and whenever the details change. The
 * incident location is handed to a nested view.
 */
using DriverApp.PlatformServices;
using DriverApp.Resources.Localization;
using DriverApp.Setup;
using DriverApp.ViewModels.PlanningDetailTabbedPage;
using ReactiveUI;
using ReactiveUI.XamForms;
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverApp.Views
{
    public partial class PlanningIMDetailPage : ReactiveContentPage<PlanningIMDetailViewModel>
    {
        public PlanningIMDetailPage()
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, string.Empty);

            this.WhenActivated(d =>
            {
                // The null check skips loading when no view model is set yet. The subscription is
                // disposed when the page deactivates.
                ViewModel?.Load.Execute(true).Subscribe().DisposeWith(d);

                // WhenAnyValue emits the current value at once, so the color is applied on
                // activation and again on each Details change.
                this.WhenAnyValue(x => x.ViewModel.Details)
                    .Subscribe(_ => { SetStatusBarColor(Settings.Config.NAVBAR_COLOR_PRIORITY); })
                    .DisposeWith(d);

                this.WhenAnyValue(v => v.ViewModel.IncidentLocation)
                    .BindTo(this, v => v.IncidentLocationView.ViewModel)
                    .DisposeWith(d);
            });
        }

        protected override void OnAppearing()
        {
            SetStatusBarColor(Settings.Config.NAVBAR_COLOR_PRIORITY);

            base.OnAppearing();
        }

        /// <summary>
        /// Assumes the application's MainPage is a NavigationPage; otherwise the cast throws.
        /// </summary>
        private void SetStatusBarColor(Color color)
        {
            ((NavigationPage)Xamarin.Forms.Application.Current.MainPage).BarBackgroundColor = color;
            var _platformStatusBarService = DependencyInjectionService.Get<IPlatformStatusBarService>();
            _platformStatusBarService.SetStatusBarColor(color);
        }
    }
}
