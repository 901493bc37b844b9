/*
 * Shows a checklist page bound to CheckListViewModel, with the navigation bar hidden and an empty
 * activation block.
 */
namespace DriverApp.Views
{
    using DriverApp.ViewModels.CheckListTab;
    using ReactiveUI;
    using ReactiveUI.XamForms;
    using System.Reactive.Disposables;
    using Xamarin.Forms;

    public partial class CheckListPage : ReactiveContentPage<CheckListViewModel>
    {
        public CheckListPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Registers for activation but ties only an empty disposable to it, so nothing is
            // cleaned up on deactivation.
            this.WhenActivated(d => Disposable.Empty.DisposeWith(d));
        }
    }
}
