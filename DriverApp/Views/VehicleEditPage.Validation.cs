/*
 * Builds the vehicle edit page and, once it has loaded, ties each vehicle field of its view model
 * to a matching control on the page through HookValidGroupButton. The constructor inflates the
 * XAML and registers five lifecycle handlers, but only the loaded handler does any work. That
 * handler calls BindErrors first and then adds one hook per field. Each hook receives the object
 * that owns the field, a selector that turns that object into a ReactiveUI WhenAnyValue stream for
 * one property, and the control for that field.
 */
using System;
using ReactiveUI;
using DriverApp.ViewModels.VehicleTab;
using System.Reactive.Disposables;
using DriverApp.Utils;
using Xamarin.CommunityToolkit.Extensions;
using DriverApp.Resources;
using Xamarin.Forms.Xaml;

namespace DriverApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VehicleEditPage : ReactiveUI.XamForms.ReactiveContentPage<VehicleEditViewModel>
    {
        public VehicleEditPage()
        {
            // Runs before the handlers are registered, so the named XAML controls that OnLoaded
            // passes to the hooks already exist.
            this.InitializeComponent();
            this.BindLoadedEvent(this.OnLoaded);
            this.BindAppearingEvent(this.OnAppearing);
            this.BindNavigatedEvent(this.OnNavigated);
            this.BindDisappearingEvent(this.OnDisappearing);
            this.BindNavigatingEvent(this.OnNavigating);
        }
        
        /// <summary>
        /// Dereferences ViewModel, ViewModel.VehicleDetails and VehicleDetails.Properties directly,
        /// so all three must be set before the page loads, or a NullReferenceException is thrown.
        /// </summary>
        private void OnLoaded()
        {
            BindErrors();
            
            // Most fields are read from VehicleDetails.Properties. LicensePlate and ChassisNumber
            // are read from VehicleDetails, and SelectedVehicleTypeItem and VehicleTypeList from
            // the view model itself. Each WhenAnyValue stream emits the current value and then
            // every later change.
            HookValidGroupButton(ViewModel.VehicleDetails, d => d.WhenAnyValue(x => x.LicensePlate), EmailEntryValidGroupButton);
            HookValidGroupButton(ViewModel.VehicleDetails.Properties, d => d.WhenAnyValue(x => x.Make), MakeEntryValidGroupButton);
            HookValidGroupButton(ViewModel.VehicleDetails.Properties, d => d.WhenAnyValue(x => x.Model), ModelEntryValidGroupButton);
            HookValidGroupButton(ViewModel.VehicleDetails.Properties, d => d.WhenAnyValue(x => x.YearOfManufacture), YearOfManufactureEntryValidGroupButton);
            HookValidGroupButton(ViewModel.VehicleDetails.Properties, d => d.WhenAnyValue(x => x.IsTrailer), IsTrailerEntryValidGroupButton);
            HookValidGroupButton(ViewModel.VehicleDetails.Properties, d => d.WhenAnyValue(x => x.Type), TypeEntryValidGroupButton);
            HookValidGroupButton(ViewModel, d => d.WhenAnyValue(x => x.SelectedVehicleTypeItem), SelectedVehicleTypeEntryValidGroupButton);
            HookValidGroupButton(ViewModel, d => d.WhenAnyValue(x => x.VehicleTypeList), VehicleTypeListEntryValidGroupButton);
            HookValidGroupButton(ViewModel.VehicleDetails.Properties, d => d.WhenAnyValue(x => x.Color), ColorEntryValidGroupButton);
            HookValidGroupButton(ViewModel.VehicleDetails.Properties, d => d.WhenAnyValue(x => x.WeightKg), WeightKgEntryValidGroupButton);
            HookValidGroupButton(ViewModel.VehicleDetails.Properties, d => d.WhenAnyValue(x => x.LoadCapacityKg), LoadCapacityKgEntryValidGroupButton);
            HookValidGroupButton(ViewModel.VehicleDetails.Properties, d => d.WhenAnyValue(x => x.HeightCm), HeightCmEntryValidGroupButton);
            HookValidGroupButton(ViewModel.VehicleDetails.Properties, d => d.WhenAnyValue(x => x.LengthCm), LengthCmEntryValidGroupButton);
            HookValidGroupButton(ViewModel.VehicleDetails.Properties, d => d.WhenAnyValue(x => x.WidthCm), WidthCmEntryValidGroupButton);
            HookValidGroupButton(ViewModel.VehicleDetails.Properties, d => d.WhenAnyValue(x => x.IsElectric), IsElectricEntryValidGroupButton);
            HookValidGroupButton(ViewModel.VehicleDetails, d => d.WhenAnyValue(x => x.ChassisNumber), ChassisNumberEntryValidGroupButton);
            HookValidGroupButton(ViewModel.VehicleDetails.Properties, d => d.WhenAnyValue(x => x.FuelTypes), FuelTypesEntryValidGroupButton);
            HookValidGroupButton(ViewModel.VehicleDetails.Properties, d => d.WhenAnyValue(x => x.IsManualGear), IsManualGearEntryValidGroupButton);
        }
        
        /// <summary>
        /// This handler and the three below it are empty, even though the constructor registers all
        /// of them.
        /// </summary>
        private void OnAppearing()
        {
        }
        
        private void OnNavigated()
        {
        }
        
        private void OnDisappearing()
        {
        }
        
        private void OnNavigating()
        {
        }
    }
}
