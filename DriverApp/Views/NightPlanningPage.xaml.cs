/*
 * Builds a ReactiveUI content page for the night planning view model, loading its XAML and hooking
 * page activation.
 */
using ReactiveUI;
using ReactiveUI.XamForms;
using System.Reactive.Disposables;
using Xamarin.Forms.Xaml;

namespace DriverApp.Views
{
    [XamlFilePath("Views\\NightPlanningPage.xaml")]
    public partial class NightPlanningPage : ReactiveContentPage<ViewModels.NightPlanning.NightPlanningViewModel>
    {
        public NightPlanningPage()
        {
            InitializeComponent();

            this.WhenActivated(d =>
            {
                // Disposable.Empty is disposed on deactivation and releases nothing.
                d(Disposable.Empty);
            });
        }
    }
}
