/*
 * Builds the night planning view model from services resolved through the Splat locator, including
 * the blob cache registered under the files cache name. On each page activation it then runs the
 * view model's initialize command and ties that run to the activation's lifetime.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using Akavache;
using DriverApp.Resources.Localization;
using DriverApp.Services.ApiServices;
using DriverApp.Services.OrderPdfService;
using DriverApp.Services.SwitchAttendanceStatusService;
using DriverApp.Services.TechnicalSupportService;
using DriverApp.Settings.Abstractions;
using DriverApp.ViewModels.NightPlanning;
using ReactiveUI;
using ReactiveUI.XamForms;
using Splat;
using NightPlanningOrder = DriverApp.Models.NightPlanning.NightPlanningOrder;

namespace DriverApp.Views
{
    public partial class NightPlanningPage : ReactiveContentPage<NightPlanningViewModel>
    {
        public NightPlanningPage()
        {
            InitializeComponent();
            // Splat yields null for an unregistered service, which is passed on unchanged.
            ViewModel = new NightPlanningViewModel(
                Locator.Current.GetService<ISettingsService>(),
                Locator.Current.GetService<IApiServiceProvider>(),
                Locator.Current.GetService<ITechnicalSupportActionService>(),
                Locator.Current.GetService<IOrderPdfActionService>(),
                Locator.Current.GetService<ISwitchAttendanceStatusActionService>(),
                Locator.Current.GetService<IBlobCache>(CacheNames.FilesCache));
            
            this.WhenActivated(disposable =>
            {
                // Execute only starts the command when subscribed, so Subscribe is required.
                // DisposeWith disposes the subscription on deactivation. A null ViewModel skips
                // the call.
                ViewModel?.InitializeCommand.Execute().Subscribe().DisposeWith(disposable);
            });
        }
    }
}
