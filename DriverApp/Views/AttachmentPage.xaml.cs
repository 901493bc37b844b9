/*
 * Displays a reactive Xamarin.Forms page for AttachmentViewModel from compiled XAML and hides its
 * navigation bar.
 */
using ReactiveUI;
using DriverApp.ViewModels.AttachmentTab;
using ReactiveUI.XamForms;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace DriverApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AttachmentPage : ReactiveContentPage<AttachmentViewModel>
    {
        public AttachmentPage()
        {
            InitializeComponent();
            // Applies only when the page is hosted inside a NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);
            // Adds only an empty disposable, so activation binds and releases nothing.
            this.WhenActivated(d => Disposable.Empty.DisposeWith(d));
        }
    }
}
