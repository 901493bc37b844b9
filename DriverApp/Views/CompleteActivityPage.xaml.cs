/*
 * Drives the wizard's navigation buttons from view-model state while the page is active, setting
 * the next button's caption and the previous button's visibility.
 */
using DriverApp.Extensions;
using DriverApp.ViewModels.Wizard;
using ReactiveUI;
using ReactiveUI.XamForms;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using System;
using System.Reactive.Disposables;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CompleteActivityPage : ReactiveContentPage<CompleteActivityViewModel>
    {
        public CompleteActivityPage()
        {
            InitializeComponent();

            // Everything added to disp ends when the page deactivates and is set up again on
            // reactivation.
            this.WhenActivated(disp =>
            {
                // On the last page the button shows the localized finish text, otherwise the next
                // text.
                this.WhenAnyValue(x => x.ViewModel.Wizard.IsOnLastPage, x => x ?
                        DriverApp.Resources.Localization.AppResource.questions_finish : DriverApp.Resources.Localization.AppResource.questions_next)
                    .Subscribe(x => NextButton.Text = x)
                    .DisposeWith(disp);

                // Hidden whenever the wizard reports no previous page.
                this.WhenAnyValue(x => x.ViewModel.Wizard.HasPreviousPage)
                    .Subscribe(x => PreviousButton.IsVisible = x)
                    .DisposeWith(disp);

                // ViewModel.Cancel is read when the page activates, not in the constructor.
                this.CancelOnPopped(ViewModel.Cancel);
            });
        }
    }
}
