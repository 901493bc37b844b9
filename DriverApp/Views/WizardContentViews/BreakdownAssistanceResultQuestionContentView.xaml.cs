/*
 * Restores the chosen answer when the view appears by checking the radio button whose Value
 * matches the view model's SelectedValue.
 */
using System;
using System.Linq;
using DriverApp.Extensions;
using DriverApp.Models.Wizard;
using DriverApp.ViewModels.Wizard;
using ReactiveUI;
using ReactiveUI.XamForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverApp.Views.WizardContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BreakdownAssistanceResultQuestionContentView : ReactiveContentView<BreakdownAssistanceResultQuestionViewModel>
    {
        public BreakdownAssistanceResultQuestionContentView()
        {
            InitializeComponent();

            // This runs on each activation rather than once in the constructor, so the selection
            // is applied after ViewModel has been assigned.
            this.WhenActivated((Action<IDisposable> _) =>
            {
                // Only the first matching button is checked, and other buttons are left as they
                // are.
                RadioButtonGroupView.Children
                    .OfType<RadioButton>()
                    .FirstOrDefault(x => x.Value == ViewModel?.SelectedValue)
                    .IfValue(x => x.IsChecked = true);
            });
        }
    }
}
