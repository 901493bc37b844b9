/*
 * Code-behind for a ReactiveUI settings page that loads its XAML layout and registers an
 * activation block whose only registration is an empty disposable.
 */
using ReactiveUI;
using ReactiveUI.XamForms;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DriverApp.ViewModels;

namespace DriverApp.Views
{
    public partial class SettingsPage : ReactiveContentPage<SettingsViewModel>
    {
        public SettingsPage()
        {
            InitializeComponent();
            // ReactiveUI runs this block each time the page activates and disposes everything
            // passed to d when it deactivates.
            this.WhenActivated(d =>
            {
                d(Disposable.Empty);
            });
        }
    }
}
