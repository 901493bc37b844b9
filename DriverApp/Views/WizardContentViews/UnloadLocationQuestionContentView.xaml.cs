/*
 * Code-behind for a wizard step that, whenever the view activates, checks the radio button in
 * RadioButtonGroupView whose Value matches the view model's SelectedValue.
 */
using System.Linq;
using Xamarin.Forms;
using System.Reactive.Linq;
using ReactiveUI;
using ReactiveUI.XamForms;
using DriverApp.Extensions;
using DriverApp.Resources.Localization;
using DriverApp.ViewModels.Wizard;

namespace DriverApp.Views.WizardContentViews
{
    public partial class UnloadLocationQuestionContentView : ReactiveContentView<UnloadLocationQuestionViewModel>
    {
        public UnloadLocationQuestionContentView()
        {
            InitializeComponent();
            // The selection is restored on each activation, not once in the constructor, so it
            // reads whatever ViewModel is set at that moment.
            this.WhenActivated(disposables =>
            {
                // Only the first matching button is checked.
                RadioButtonGroupView.Children.OfType<RadioButton>()
                    .FirstOrDefault(x => x.Value == ViewModel?.SelectedValue)
                    .IfValue(x => x.IsChecked = true);
            });
        }
    }
}
