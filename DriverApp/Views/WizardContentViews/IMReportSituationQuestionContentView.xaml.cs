/*
 * Wizard content view typed to IMReportSituationQuestionViewModel through ReactiveContentView; its
 * code only loads the XAML layout.
 */
using ReactiveUI;
using ReactiveUI.XamForms;
using System.Reactive.Disposables;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DriverApp.ViewModels.Wizard;
using DriverApp.Resources.Localization;

namespace DriverApp.Views.WizardContentViews
{
	public partial class IMReportSituationQuestionContentView : ReactiveContentView<IMReportSituationQuestionViewModel>
	{
		public IMReportSituationQuestionContentView()
		{
			// Builds the controls declared in the paired XAML file; named elements stay null until
			// it runs.
			InitializeComponent();
		}
	}
}
