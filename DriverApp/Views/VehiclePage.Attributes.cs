using System.ComponentModel;
using DriverApp.ViewModels.VehicleTab;
using ReactiveUI.XamForms;
using Xamarin.Forms.Xaml;

namespace DriverApp.Views
{
    [DesignTimeVisible(false)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VehiclePage : ReactiveContentPage<VehicleViewModel>
    {
    }
}
