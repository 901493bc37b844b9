/*
 * Part of the night-planning page: each time the page appears it resets the navigation and status
 * bar colours to the configured default and reloads the view model, while a helper loads the
 * page's XAML.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace DriverApp.Views {
    using System;
    using System.Reactive;
    using System.Reactive.Linq;
    using System.Runtime.CompilerServices;
    using ReactiveUI;
    using ReactiveUI.XamForms;
    using DriverApp.Domain;
    using DriverApp.PlatformServices;
    using DriverApp.Settings;
    using DriverApp.Setup;
    using DriverApp.ViewModels;
    using DriverApp.ViewModels.NightPlanning;
    using DriverApp.Domain;
    using DriverApp.PlatformServices;
    using DriverApp.Settings;
    using DriverApp.Setup;
    using DriverApp.Settings;



    public partial class NightPlanningPage : ReactiveUI.XamForms.ReactiveContentPage<NightPlanningViewModel> {
        
        /// <summary>
        /// Requires the app's main page to be a NavigationPage, otherwise the cast throws.
        /// </summary>
        protected override async void OnAppearing()
        {
            ((NavigationPage)Application.Current.MainPage).BarBackgroundColor = (global::Xamarin.Forms.Color)(global::DriverApp.Settings.Config.NAVBAR_COLOR_DEFAULT);
            IPlatformStatusBarService platformStatusBarService = DependencyInjectionService.Get<IPlatformStatusBarService>();
            platformStatusBarService.SetStatusBarColor((global::Xamarin.Forms.Color)(global::DriverApp.Settings.Config.NAVBAR_COLOR_DEFAULT));
            base.OnAppearing();
            // ViewModel must already be set; awaiting the command's observable waits for the
            // reload to complete.
            await this.ViewModel.Reload.Execute();
        }
        
        private void __InitComponentRuntime() {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(NightPlanningPage));
            // Must follow LoadFromXaml, because named elements can be found only after the XAML is
            // loaded.
            NightPlanningPageName = this.FindByName<global::ReactiveUI.XamForms.ReactiveContentPage<global::DriverApp.ViewModels.NightPlanning.NightPlanningViewModel>>("NightPlanningPageName");
        }
    }
}
