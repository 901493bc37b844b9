/*
 * While the page is active, it feeds the view model's incident location and destination into two
 * child views and shows or hides the destination view, with these bindings disposed when it
 * deactivates.
 */
using DriverApp.Extensions;
using ReactiveUI;
using ReactiveUI.XamForms;
using System.Reactive.Disposables;
using Xamarin.Forms.Xaml;

namespace DriverApp.Views
{
    [XamlFilePath("Views\\NightPlanningCreateOrderDialogPage.xaml")]
    public partial class NightPlanningCreateOrderDialogPage : ReactiveContentPage<ViewModels.NightPlanning.NightPlanningCreateOrderDialogViewModel>
    {
        public NightPlanningCreateOrderDialogPage()
        {
            InitializeComponent();

            this.WhenActivated(d =>
            {
                this.CancelOnPopped(ViewModel.Cancel);

                // WhenAnyValue emits again when either ViewModel or the property changes, so
                // swapping the view model also refreshes the child view.
                this.WhenAnyValue(v => v.ViewModel.IncidentLocation).BindTo(this, v => v.IncidentLocationView.ViewModel).DisposeWith(d);
                this.WhenAnyValue(v => v.ViewModel.Destination).BindTo(this, v => v.DestinationView.ViewModel).DisposeWith(d);
                this.WhenAnyValue(v => v.ViewModel.DestinationIsVisible).BindTo(this, v => v.DestinationView.IsVisible).DisposeWith(d);
            });
        }
    }
}
