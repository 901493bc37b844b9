/*
 * Page bound to DriverEditViewModel that, each time it activates, passes the view model's Cancel
 * to CancelOnPopped.
 */
namespace DriverApp.Views
{
    using ReactiveUI;
    using System.Reactive.Disposables;
    using System.Reactive.Linq;
    using System.Reactive.Subjects;
    using System.Runtime.CompilerServices;
    using ReactiveUI.XamForms;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using DriverApp.Extensions;
    using Microsoft.Extensions.DependencyInjection;
    using DriverApp.ViewModels.DriverTab;
    
    
    [XamlFilePath("Views\\DriverEditPage.xaml")]
    public partial class DriverEditPage : ReactiveUI.XamForms.ReactiveContentPage<DriverApp.ViewModels.DriverTab.DriverEditViewModel> {
        public DriverEditPage() {
            // Loads the controls declared in DriverEditPage.xaml.
            this.InitializeComponent();
            // ViewModel is read inside this activation callback, not in the constructor, so it
            // must be assigned before the page first activates.
            this.WhenActivated(d =>
            {
                this.CancelOnPopped(ViewModel.Cancel);
                Disposable
                    .Empty
                    .DisposeWith(d);
            });
        }
    }
}
