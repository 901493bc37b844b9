/*
 * Code-behind for a reactive Xamarin.Forms page bound to a DamageViewModel; it builds the
 * XAML-defined layout, hides the navigation bar and registers an activation block.
 */
using ReactiveUI.XamForms;
using DriverApp.ViewModels.DamageTab;
using DriverApp.Resources.Localization;
using Xamarin.Forms;
using System.Reactive.Disposables;
using ReactiveUI;
using System.Reactive.Linq;

namespace DriverApp.Views
{
    public partial class DamagePage : ReactiveContentPage<DamageViewModel>
    {
        public DamagePage()
        {
            InitializeComponent();

            // This takes effect only when the page sits inside a NavigationPage, whose bar is then
            // hidden for this page.
            NavigationPage.SetHasNavigationBar(this, false);

            this.WhenActivated(d =>
            {
                Disposable.Empty.DisposeWith(d);
            });
        }
    }
}
