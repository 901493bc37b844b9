/*
 * Hosts the vehicle edit view model in a reactive page and, each time the page activates, passes
 * the view model's Cancel to the CancelOnPopped extension.
 */
using DriverApp.Extensions;
using DriverApp.ViewModels.VehicleTab;
using System.Reactive.Disposables;
using ReactiveUI;
using ReactiveUI.XamForms;
using Xamarin.Forms.Xaml;

namespace DriverApp.Views
{
    [XamlFilePath("Views\\VehicleEditPage.xaml")]
    public partial class VehicleEditPage : ReactiveContentPage<VehicleEditViewModel>
    {
        public VehicleEditPage()
        {
            this.InitializeComponent();
            this.WhenActivated(d =>
            {
                // This runs on every activation, so ViewModel must already be assigned by then;
                // reading Cancel from a null ViewModel would throw.
                this.CancelOnPopped(this.ViewModel.Cancel);

                Disposable.Empty.DisposeWith(d);
            });
        }
    }
}
