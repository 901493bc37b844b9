using DriverApp.ViewModels.CheckListTab;
using ReactiveUI;
using ReactiveUI.XamForms;
using Xamarin.Forms.Xaml;

namespace DriverApp.Views {
    [XamlFilePath ( "Views\\CheckListEditPage.xaml" )]
    public partial class CheckListEditPage : ReactiveContentPage<CheckListEditViewModel> {
    
    }
}
