/*
 * Shows the night-planning assign dialog, and each time the page activates it passes its view
 * model's Cancel to the CancelOnPopped extension.
 */
using System.Reactive.Disposables;
using ReactiveUI;
using ReactiveUI.XamForms;
using DriverApp.Extensions;
using DriverApp.ViewModels.NightPlanning;
using Xamarin.Forms;

namespace DriverApp.Views
{
	public partial class NightPlanningAssignDialogPage : ReactiveContentPage<NightPlanningAssignDialogViewModel> {

		public NightPlanningAssignDialogPage() {

			this.InitializeComponent();

            this.WhenActivated(d => {
				// ViewModel must already be set when the page activates, because Cancel is read
				// from it here.
				this.CancelOnPopped<NightPlanningAssignDialogViewModel, NightPlanningAssignDialogPage>(this.ViewModel.Cancel);
                Disposable.Empty.DisposeWith(d);
			});
		}
	}
}
