using ReactiveUI;
using ReactiveUI.XamForms;
using System.Reactive.Linq;
using DriverApp.ViewModels.CheckListTab;
using Xamarin.Forms.Xaml;

namespace DriverApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckListEditPage : ReactiveContentPage<CheckListEditViewModel>
    {

    }
}
