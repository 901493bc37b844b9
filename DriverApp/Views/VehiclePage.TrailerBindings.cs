/*
 * Links the vehicle page's controls to the view model's vehicle details each time the page is
 * activated. Values from the details object are watched, moved to the main thread and turned into
 * item sources, label text or switch states. Tappable labels are bound to the view model's open
 * commands. The switches and the meters-to-quay entry write changes back through Toggled and
 * TextChanged handlers, so those fields work in both directions. The reactive subscriptions are
 * added to the activation's disposables, so they end when the page deactivates.
 */
using System;
using System.ComponentModel;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive;
using DriverApp.ViewModels.VehicleTab;
using ReactiveUI;
using ReactiveUI.XamForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Towed.Mapping.Enums;
using DriverApp.ViewModels.Models;
using DriverApp.Domain;

namespace DriverApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [DesignTimeVisible(false)]
    public partial class VehiclePage : ReactiveContentPage<VehicleViewModel>
    {
        public VehiclePage()
        {
            // InitializeComponent creates the named controls from the XAML, so it must run before
            // the activation block uses them.
            InitializeComponent();
            this.WhenActivated(disposables =>
            {
                // A null HasTrailer is filtered out, so the list keeps its previous source until
                // yes or no is known. True shows PossibleTrailers and false shows DefaultForOff.
                _ = this.WhenAnyValue(x => x.ViewModel!.VehicleDetails.HasTrailer)
                                .Where(hasTrailer => hasTrailer is not null)
                                .ObserveOn(RxApp.MainThreadScheduler)
                                .Subscribe(hasTrailer => TrailerEditContainer.ItemSource = hasTrailer == true ? VehicleDetails.PossibleTrailers : VehicleDetails.DefaultForOff)
                                .DisposeWith(disposables);

                // Works like the trailer binding: a null value is skipped, true shows
                // PossibleBikeCarriers and false shows DefaultForOff.
                _ = this.WhenAnyValue(x => x.ViewModel!.VehicleDetails.HasBikeCarrier)
                                .Where(hasBikeCarrier => hasBikeCarrier is not null)
                                .ObserveOn(RxApp.MainThreadScheduler)
                                .Subscribe(hasBikeCarrier => BikeCarrierEditContainer.ItemSource = hasBikeCarrier == true ? VehicleDetails.PossibleBikeCarriers : VehicleDetails.DefaultForOff)
                                .DisposeWith(disposables);

                // Null Properties clears the label. Otherwise the text has two lines: the
                // registration number, then the dimensions. For example, length 5, height 2 and
                // width 1.8 give "5 x 2 x 1.8" on the second line.
                _ = this.WhenAnyValue(x => x.ViewModel!.VehicleDetails.Properties)
                                .ObserveOn(RxApp.MainThreadScheduler)
                                .Select(properties => properties is null ? string.Empty : $"{properties.RegistrationNumber}\n{properties.Length} x {properties.Height} x {properties.Width}")
                                .Subscribe(properties => AddVehicleInfoEditLabel.Text = properties)
                                .DisposeWith(disposables);

                // Tapping the summary label runs OpenEditVehiclePage.
                _ = this.BindCommand(this.ViewModel, vm => vm.OpenEditVehiclePage, v => v.AddVehicleInfoEditLabel)
                                .DisposeWith(disposables);

                // Null is not filtered here, so an unknown insurance state blanks the label. True
                // or false picks the yes or no resource text.
                _ = this.WhenAnyValue(x => x.ViewModel!.VehicleDetails.HasInsurance)
                                .ObserveOn(RxApp.MainThreadScheduler)
                                .Subscribe(hasInsurance => AddInsuranceEditLabel.Text = hasInsurance is not null ? (hasInsurance.Value ? AppResources.VehicleInsuranceYes : AppResources.VehicleInsuranceNo) : string.Empty)
                                .DisposeWith(disposables);

                _ = this.BindCommand(this.ViewModel, vm => vm.OpenChooseInsuranceCommand, v => v.AddInsuranceEditLabel)
                                .DisposeWith(disposables);

                _ = this.BindCommand(this.ViewModel, vm => vm.OpenChooseDriveShaftCommand, v => v.AddDriveShaftEditLabel)
                        .DisposeWith(disposables);

                // Any value other than None shows the generic DriveShaft text. Null is skipped, so
                // the label keeps its last text.
                _ = this.WhenAnyValue(x => x.ViewModel!.VehicleDetails.Properties.DriveShaft)
                                .Where(driveShaft => driveShaft is not null)
                                .ObserveOn(RxApp.MainThreadScheduler)
                                .Subscribe(driveShaft => AddDriveShaftEditLabel.Text = driveShaft == DriveShaft.None ? AppResources.DriveShaftNone : AppResources.DriveShaft)
                                .DisposeWith(disposables);

                // With no date, the label shows the plain prompt. Otherwise the date's ToString
                // output is inserted into ApkNewLabel through FormatWith.
                _ = this.WhenAnyValue(x => x.ViewModel!.VehicleDetails.Properties.ApkExpireDate)
                                .ObserveOn(RxApp.MainThreadScheduler)
                                .Subscribe(date => AddApkEditLabel.Text = date is null ? AppResources.ApKEditLabel : AppResources.ApkNewLabel.FormatWith(date.ToString()))
                                .DisposeWith(disposables);

                _ = this.BindCommand(this.ViewModel, vm => vm.OpenChangeApkCommand, v => v.AddApkEditLabel)
                                .DisposeWith(disposables);

                _ = this.BindCommand(this.ViewModel, vm => vm.OpenChangeTiresCommand, v => v.ApkOpenContainerLabel)
                                .DisposeWith(disposables);

                // The switch follows the lock state. Null is skipped, so the switch keeps its
                // current position.
                _ = this.WhenAnyValue(x => x.ViewModel!.VehicleDetails.State.IsSteeringWheelLocked)
                                .Where(isSteeringWheelLocked => isSteeringWheelLocked is not null)
                                .ObserveOn(RxApp.MainThreadScheduler)
                                .Subscribe(isSteeringWheelLocked => SteeringWheelEditSwitch.IsToggled = isSteeringWheelLocked!.Value)
                                .DisposeWith(disposables);

                // This writes back to the view model. Setting IsToggled from the subscription
                // above also raises Toggled, which writes the same value back.
                SteeringWheelEditSwitch.Toggled += (_, _) => ViewModel!.VehicleDetails.State.IsSteeringWheelLocked = SteeringWheelEditSwitch.IsToggled;

                _ = this.WhenAnyValue(x => x.ViewModel!.VehicleDetails.State.IsRollable)
                                .Where(isRollable => isRollable is not null)
                                .ObserveOn(RxApp.MainThreadScheduler)
                                .Subscribe(isRollable => RollableEditSwitch.IsToggled = isRollable!.Value)
                                .DisposeWith(disposables);

                RollableEditSwitch.Toggled += (_, _) => ViewModel!.VehicleDetails.State.IsRollable = RollableEditSwitch.IsToggled;

                // A null or empty LocationKeys shows the upload prompt. Any other value shows the
                // copy text.
                _ = this.WhenAnyValue(x => x.ViewModel!.VehicleDetails.State.LocationKeys)
                                .ObserveOn(RxApp.MainThreadScheduler)
                                .Subscribe(LocationKeys => AddLocationKeysEditLabel.Text = string.IsNullOrEmpty(LocationKeys) ? AppResources.PhotoUpload : AppResources.CopyPhotoUpload)
                                .DisposeWith(disposables);

                // Both location labels share OpenChoosePhotoCommand. The constant observable
                // passes Keys as the command parameter.
                _ = this.BindCommand(this.ViewModel, vm => vm.OpenChoosePhotoCommand, v => v.AddLocationKeysEditLabel, Observable.Return(LocationDocumentType.Keys))
                                .DisposeWith(disposables);

                _ = this.WhenAnyValue(x => x.ViewModel!.VehicleDetails.State.LocationDocuments)
                                .ObserveOn(RxApp.MainThreadScheduler)
                                .Subscribe(LocationDocuments => AddLocationDocumentEditLabel.Text = string.IsNullOrEmpty(LocationDocuments) ? AppResources.PhotoUpload : AppResources.CopyPhotoUpload)
                                .DisposeWith(disposables);

                // This binding passes Documents, so the shared command knows which kind of photo
                // is being chosen.
                _ = this.BindCommand(this.ViewModel, vm => vm.OpenChoosePhotoCommand, v => v.AddLocationDocumentEditLabel, Observable.Return(LocationDocumentType.Documents))
                                .DisposeWith(disposables);
                // Same pattern as the other switches: null is skipped and the switch mirrors the
                // boolean.
                _ = this.WhenAnyValue(x => x.ViewModel!.VehicleDetails.State.IsLocatedInWater)
                               .Where(isLocatedInWater => isLocatedInWater is not null)
                               .ObserveOn(RxApp.MainThreadScheduler)
                               .Subscribe(isLocatedInWater => InWaterSwitch.IsToggled = isLocatedInWater!.Value)
                               .DisposeWith(disposables);

                InWaterSwitch.Toggled += (_, _) => ViewModel!.VehicleDetails.State.IsLocatedInWater = InWaterSwitch.IsToggled;

                // A null MetersToQuay becomes an empty string through the nullable's ToString.
                _ = this.WhenAnyValue(x => x.ViewModel!.VehicleDetails.State.MetersToQuay)
                               .ObserveOn(RxApp.MainThreadScheduler)
                               .Subscribe(metersToQuay => MetersToQuayEntry.Text = metersToQuay.ToString())
                               .DisposeWith(disposables);

                // Text that fails to parse, such as "" or "abc", stores null. "12.5" stores 12.5
                // when the current culture uses a dot as the decimal sign. Setting Text in the
                // subscription above also fires this handler.
                MetersToQuayEntry.TextChanged += (_, _) => ViewModel!.VehicleDetails.State.MetersToQuay = double.TryParse(MetersToQuayEntry.Text, out double metersToQuayOut) ? metersToQuayOut : null;
            });
        }
    }
}
