/*
 * Builds and styles a tabbed detail page for a planning item each time it is activated. On the
 * first activation it adds child tabs, resolving each tab's view model and view from the
 * dependency container, and leaves out the vehicle, driver and damage tabs when the job activity
 * type is NoAssociatedAction. It then ties the navigation, status and tab bar colors to the
 * details' priority flag and runs the view model's Load command. Both subscriptions are disposed
 * when the page is deactivated.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using DriverApp.Domain;
using DriverApp.PlatformServices;
using DriverApp.Resources.Localization;
using DriverApp.Setup;
using DriverApp.Settings;
using DriverApp.ViewModels;
using DriverApp.ViewModels.AttachmentTab;
using DriverApp.ViewModels.PlanningActivityTab;
using DriverApp.ViewModels.PlanningDetailTabbedPage;
using DriverApp.ViewModels.VehicleTab;
using ReactiveUI;
using ReactiveUI.XamForms;
using Xamarin.Forms;

namespace DriverApp.Views
{
    [DesignTimeVisible(false)]
    public partial class PlanningDetailPage : ReactiveTabbedPage<PlanningDetailViewModel>
    {
        public PlanningDetailPage()
        {
            InitializeComponent();
            this.WhenActivated(OnActivated);
        }

        private void OnActivated(CompositeDisposable disposables)
        {
            // Children outlive deactivation, so this check keeps the tabs from being added again
            // on each re-activation.
            if (!Children.Any())
            {
                JobActivityType activityType = ViewModel.Parameter.JobActivityType;
                AddPageForViewModel<ActivityViewModel>(AppResource.tab_activity);
                if (activityType != JobActivityType.NoAssociatedAction)
                {
                    AddPageForViewModel<VehicleViewModel>(AppResource.tab_vehicle);
                    AddPageForViewModel<DriverApp.ViewModels.DriverTab.DriverViewModel>(AppResource.tab_driver);
                }
                AddPageForViewModel<DriverApp.ViewModels.CheckListTab.CheckListViewModel>(AppResource.tab_checklist);
                AddPageForViewModel<AttachmentViewModel>(AppResource.tab_attachments);
                if (activityType != JobActivityType.NoAssociatedAction)
                {
                    AddPageForViewModel<DriverApp.ViewModels.DamageTab.DamageViewModel>(AppResource.tab_consignmentnote);
                }
            }

            // WhenAnyValue emits the current IsPriority at once and again on each change, so the
            // bars are colored right away.
            this.WhenAnyValue(x => x.ViewModel.Details.IsPriority)
                .Select(PriorityToStatusBarColor)
                .Subscribe(SetNavigationBarColor)
                .DisposeWith(disposables);

            PlanningDetailViewModel viewModel = ViewModel;
            if (viewModel == null)
            {
                return;
            }
            // Execute returns an observable that runs the command only once subscribed, so the
            // Subscribe call is what starts loading.
            viewModel.Load.Execute()
                .Subscribe()
                .DisposeWith(disposables);
        }

        /// <summary>
        /// The cast requires the app's MainPage to be a NavigationPage.
        /// </summary>
        private void SetNavigationBarColor(Color color)
        {
            //set navigation bar color
            ((NavigationPage)Application.Current.MainPage).BarBackgroundColor = color;

            //set status bar color
            IPlatformStatusBarService statusBarService = DependencyInjectionService.Get<IPlatformStatusBarService>();
            statusBarService.SetStatusBarColor(color);

            //set tabs color
            BarBackgroundColor = color;
        }

        private static Color PriorityToStatusBarColor(bool isPriority)
        {
            return isPriority ? Config.NAVBAR_COLOR_PRIORITY : Config.NAVBAR_COLOR_DEFAULT;
        }

        /// <summary>
        /// Tabs appear in call order; the parent link lets each tab reach this page's view model.
        /// </summary>
        private void AddPageForViewModel<TViewModel>(string title) where TViewModel : TabViewModel
        {
            IViewLocator viewLocator = DependencyInjectionService.Get<IViewLocator>();
            TViewModel viewModel = DependencyInjectionService.Get<TViewModel>();
            IViewFor view = viewLocator.ResolveView<TViewModel>(viewModel, null);
            viewModel.Title = title;
            viewModel.ParentViewModel = ViewModel;
            view.ViewModel = viewModel;
            Children.Add(view as Page);
        }
    }
}
