/*
 * Reactive page for DriverViewModel that loads its XAML layout, hides the navigation bar and
 * registers an activation block.
 */
using DriverApp.ViewModels.DriverTab;
using ReactiveUI;
using ReactiveUI.XamForms;
using System.ComponentModel;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverApp.Views
{
    public partial class DriverPage : ReactiveContentPage<DriverViewModel>
    {
        public DriverPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            // ReactiveUI runs this block each time the page activates, and disposes whatever was
            // added to d when it deactivates.
            this.WhenActivated(d =>
            {
                Disposable.Empty.DisposeWith(d);
            });
        }
    }
}
