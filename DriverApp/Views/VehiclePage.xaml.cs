/*
 * Code-behind for a ReactiveUI page bound to VehicleViewModel that loads its XAML, hides the
 * navigation bar and registers an empty activation block.
 */
using System.ComponentModel;
using System.Reactive.Disposables;
using DriverApp.Settings;
using DriverApp.ViewModels.VehicleTab;
using ReactiveUI;
using ReactiveUI.XamForms;
using Xamarin.Essentials.Interfaces;
using Xamarin.Forms;

namespace DriverApp.Views
{
    public partial class VehiclePage : ReactiveContentPage<VehicleViewModel>
    {
        public VehiclePage()
        {
            InitializeComponent();

            // The attached property is read by an enclosing NavigationPage, so it hides the bar
            // while this page is shown there.
            NavigationPage.SetHasNavigationBar(this, false);

            // this awkward code is needed due to Xamarin bug https://github.com/xamarin/Xamarin.Forms/issues/4173
            this.WhenActivated(d => Disposable.Empty.DisposeWith(d));
        }
    }
}
