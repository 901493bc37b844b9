/*
 * Connects the vehicle edit page's controls to its VehicleEditViewModel each time the page is
 * activated. Most fields use two-way bindings, so edits in the page update the view model's
 * vehicle details and changes in the view model refresh the controls. The drive shaft options flow
 * one way into the radio group, and the save button runs the view model's save command. Every
 * binding is tied to the activation scope and released when the page deactivates.
 */
using DriverApp.ViewModels.VehicleTab;
using ReactiveUI;
using ReactiveUI.XamForms;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverApp.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class VehicleEditPage : ReactiveContentPage<VehicleEditViewModel>
	{
		public VehicleEditPage()
		{
			InitializeComponent();

			// Bindings are created on each activation and disposed through d on deactivation, so
			// they do not pile up across repeated activations.
			this.WhenActivated(d =>
			{
				this.Bind(ViewModel,
                    vm => vm.SelectedDriveShaftItem,
                    v => ((RadioButtonGroupView)v.DriveShaftListView).SelectedItem)
					.DisposeWith(d);

				// The option list only flows from the view model to the view; the user's choice
				// returns through the SelectedItem binding above.
				this.OneWayBind(ViewModel,
                    vm => vm.DriveShaftList,
                    v => ((RadioButtonGroupView)v.DriveShaftListView).ItemsSource)
					.DisposeWith(d);

				// Nested paths such as VehicleDetails.Properties.ApkExpireDate are watched along
				// the whole chain, so replacing VehicleDetails or Properties rebinds the control
				// to the new object.
				this.Bind(ViewModel,
                    vm => vm.VehicleDetails.Properties.ApkExpireDate,
                    v => v.ApkExpireDatePicker.Date)
					.DisposeWith(d);

				this.Bind(ViewModel,
                    vm => vm.VehicleDetails.Properties.HasInsurance,
                    v => v.InsuredCheckBox.IsChecked)
					.DisposeWith(d);

				this.Bind(ViewModel,
                    vm => vm.VehicleDetails.State.IsLocatedInWater,
                    v => v.TripleToggleButton.WhatStateIndex)
					.DisposeWith(d);

				this.Bind(ViewModel,
                    vm => vm.VehicleDetails.State.MetersToQuay,
                    v => ((RadioButtonGroupView)v.QuayDistanceListView).SelectedItem)
					.DisposeWith(d);

				this.Bind(ViewModel,
                    vm => vm.VehicleDetails.State.IsRollable,
                    v => v.RollableCheckBox.IsChecked)
					.DisposeWith(d);

				this.Bind(ViewModel,
                    vm => vm.VehicleDetails.State.IsSteeringWheelLocked,
                    v => v.SteeringWheelLockedCheckBox.IsChecked)
					.DisposeWith(d);

				this.Bind(ViewModel,
                    vm => vm.VehicleDetails.State.HasTrailer,
                    v => v.HasTrailerCheckBox.IsChecked)
					.DisposeWith(d);

				this.Bind(ViewModel,
                    vm => vm.VehicleDetails.State.HasBikeCarrier,
                    v => v.HasBikeCarrierCheckBox.IsChecked)
					.DisposeWith(d);

				this.Bind(ViewModel,
                    vm => vm.VehicleDetails.State.Leakage,
                    v => v.LeakageCheckBox.IsChecked)
					.DisposeWith(d);

				this.Bind(ViewModel,
                    vm => vm.VehicleDetails.State.HasRoofBox,
                    v => v.HasRoofBoxCheckBox.IsChecked)
					.DisposeWith(d);

				this.Bind(ViewModel,
                    vm => vm.VehicleDetails.State.LocationDocuments,
                    v => v.LocationDocumentsEntry.Text)
					.DisposeWith(d);

				this.Bind(ViewModel,
                    vm => vm.VehicleDetails.State.LocationKeys, 
                    v => v.LocationKeysEntry.Text)
					.DisposeWith(d);

				// Tapping SaveButton executes SaveVehicleDetails, and the button's enabled state
				// follows the command's ability to execute.
				this.BindCommand(ViewModel,
					vm => vm.SaveVehicleDetails,
					v => v.SaveButton
				).DisposeWith(d);
			});
		}
	}
}
