/*
 * Builds the driver edit page, a ReactiveUI content page typed to DriverEditViewModel, from its
 * compiled XAML.
 */
using ReactiveUI;
using ReactiveUI.XamForms;
using System.Reactive.Disposables;
using DriverApp.Resources.Localization;
using DriverApp.ViewModels.DriverTab;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DriverEditPage : ReactiveContentPage<DriverEditViewModel>
    {
        public DriverEditPage()
        {
            // Creates the XAML-declared controls, so code using named elements must run after this
            // call.
            InitializeComponent();
        }
    }
}
