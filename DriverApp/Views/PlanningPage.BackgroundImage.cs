/*
 * Builds the planning page from its compiled XAML, then chooses its background image based on
 * whether a tab is reported active.
 */
using DriverApp.Constants;
using Serilog;
using DriverApp.ViewModels.Planning;
using ReactiveUI.XamForms;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.CommunityToolkit.Effects;
using System.Reactive.Disposables;
using DriverApp.Common.Extensions;
using DriverApp.Models.PlanningPage;
using DriverApp.Services;
using DriverApp.Services.ApiService;
using DriverApp.Settings;
using Kit.Maui.Extensions;
using Kit.Maui.Interfaces;
using Microsoft.Extensions.DependencyInjection;
using ReactiveUI;
using ServiceContracts.History;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlanningPage
    {
        public PlanningPage()
        {
            InitializeComponent();

            // Set after InitializeComponent so this value replaces any background the XAML
            // applied. A true tab check selects UserPageBackground, false selects
            // UserPageBackgroundOptions, and whatever TryGetResource returns is assigned as is.
            BackgroundImageSource = ActivityResourceExtensions.TryGetResource(ActivityHelper.GetIsTabActive()
                ? ResourceStringTable.UserPageBackground
                : ResourceStringTable.UserPageBackgroundOptions);
        }
    }
}
