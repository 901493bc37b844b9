/*
 * When the view is activated, checks the radio button whose Value matches the view model's
 * SelectedValue, so a previously chosen answer shows as selected.
 */
using DriverApp.Extensions;
using DriverApp.Models.Wizard;
using DriverApp.ViewModels.Wizard;
using ReactiveUI;
using ReactiveUI.XamForms;
using System.CodeDom.Compiler;
using System.Linq;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;

namespace DriverApp.Views.WizardContentViews
{
	public partial class SalvageQuestionContentView : ReactiveContentView<SalvageQuestionViewModel>
	{
		public SalvageQuestionContentView()
		{
			InitializeComponent();
			// Runs on every activation, after InitializeComponent has built RadioButtonGroupView's
			// children.
			this.WhenActivated(disposables =>
			{
				// FirstOrDefault yields null when no button matches or ViewModel is null.
				RadioButtonGroupView.Children.OfType<RadioButton>()
					.FirstOrDefault(x => x.Value == ViewModel?.SelectedValue)
					.IfValue(x => x.IsChecked = true);
			});
        }
	}
}
