/*
 * Builds the signer dialog from compiled XAML and, on each activation, passes its view model's
 * Cancel to CancelOnPopped.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using DriverApp.Extensions;
using DriverApp.ViewModels.DamageTab;
using ReactiveUI;
using Xamarin.Forms.Xaml;
using ReactiveUI.XamForms;

namespace DriverApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignerDialogPage : ReactiveContentPage<SignerDialogViewModel>
    {
        public SignerDialogPage()
        {
            InitializeComponent();

            // ViewModel is read only when this block runs, so it must be assigned before the page
            // activates, or reading Cancel throws.
            this.WhenActivated(d =>
            {
                this.CancelOnPopped(ViewModel.Cancel);
                Disposable.Empty.DisposeWith(d);
            });
        }
    }
}
