/*
 * Code-behind for a tabbed location-editing dialog that links its address inputs to the view model
 * through reactive subscriptions made on activation. Typing a six-character postal code, with
 * spaces ignored, into the focused field moves focus to the house number and runs the view model's
 * postal-code auto-fill command. Each change of auto-complete mode locks or unlocks inputs.
 * Clearing the name or postal code while its mode is active resets the auto-filled inputs and sets
 * the mode back to None. When the page appears, the second tab is either selected or removed.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using DriverApp.Extensions;
using DriverApp.ViewModels;
using DriverApp.Models.LocationEditDialogScreen;
using ReactiveUI;
using ReactiveUI.XamForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LocationEditDialogPage : ReactiveTabbedPage<LocationEditDialogViewModel>
    {
        public LocationEditDialogPage()
        {
            InitializeComponent();
            
            PostalCodeInput.Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeCharacter);
            RoadNameInput.Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeCharacter);
            HmpInput.Keyboard = Keyboard.Numeric;

            this.WhenActivated(activation =>
            {
                // Only edits made while the field is focused count. For example, "1234 AB" becomes
                // "1234AB" (length 6) and passes, and focus moves to the house number before the
                // command runs.
                PostalCodeInput.Events().TextChanged
                    .Where(_ => PostalCodeInput.IsFocused && PostalCodeInput.Text.Replace(" ", "").Length == 6).Do(x => HouseNumberInput.Focus()).Select(_ => Unit.Default)
                    .InvokeCommand(ViewModel.AutoFillByPostalCode).DisposeWith(activation);

                // DistinctUntilChanged skips repeats of the same mode. ObserveOn puts the
                // IsEnabled changes on the UI thread, because the mode may be set from a
                // background command.
                ViewModel.WhenAnyValue(x => x.AutoCompleteMode)
                    .DistinctUntilChanged()
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Subscribe(x => SwitchAutoCompleteMode(x))
                    .DisposeWith(activation);
                
                // Clearing the name undoes a place auto-fill. The reset sets the mode to None,
                // which the mode subscription above then turns into unlocking all five inputs.
                ViewModel.WhenAnyValue(x => x.Name).Where(x => string.IsNullOrEmpty(x) && ViewModel.AutoCompleteMode == AutoCompleteMode.GooglePlace)
                    .Subscribe(_ => ResetAutoCompletedInputs(AutoCompleteMode.GooglePlace)).DisposeWith(activation);

                ViewModel.WhenAnyValue(x => x.PostalCode).Where(x => string.IsNullOrEmpty(x) && ViewModel.AutoCompleteMode == AutoCompleteMode.PostalCode)
                    .Subscribe(_ => ResetAutoCompletedInputs(AutoCompleteMode.PostalCode)).DisposeWith(activation);

                this.CancelOnPopped(ViewModel.Cancel);
            });
        }
        
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // A set road name selects the second tab and keeps it. Otherwise that tab is removed
            // for any role other than MainRoad.
            if (!string.IsNullOrEmpty(ViewModel.RoadName))
            {
                CurrentPage = Children[1];
                return;
            }

            // The Count check stops a second removal when the page appears again, since Children
            // then holds a single tab.
            if (ViewModel.Parameter?.LocationRole != LocationRole.MainRoad && Children.Count == 2)
            {
                Children.RemoveAt(1);
            }
        }

        private void ResetAutoCompletedInputs(AutoCompleteMode mode)
        {
            // This array lists the same five inputs that SwitchAutoCompleteMode locks, so a reset
            // touches exactly what a mode may have disabled.
            var inputs = new View[]
            {
                PostalCodeInput, HouseNumberInput, StreetNameInput, CityInput, CountryInput
            };

            if (mode == AutoCompleteMode.GooglePlace)
            {
                foreach (var input in inputs)
                {
                    ResetInput(input);
                    input.IsEnabled = true;
                }

                ViewModel.PlaceId = null;
                ViewModel.Latitude = null;
                ViewModel.Longitude = null;
            }
            else if (mode == AutoCompleteMode.PostalCode)
            {
                // Postal-code mode clears only street, city and country. The postal code and house
                // number keep the user's text, and PlaceId is left as is.
                var inputsToReset = new View[]
                {
                    StreetNameInput, CityInput, CountryInput
                };
                
                foreach (var input in inputs)
                {
                    if (inputsToReset.Contains(input))
                    {
                        ResetInput(input);
                        input.IsEnabled = true;
                    }
                }

                ViewModel.Latitude = null;
                ViewModel.Longitude = null;
            }
            
            // Setting None fires the mode subscription, which re-enables all five inputs.
            ViewModel.AutoCompleteMode = AutoCompleteMode.None;
        }

        private void SwitchAutoCompleteMode(AutoCompleteMode autoCompleteMode)
        {
            var inputs = new View[]
            {
                PostalCodeInput, HouseNumberInput, StreetNameInput, CityInput, CountryInput
            };

            // Only inputs that already hold a value are locked, so empty fields stay editable for
            // manual entry.
            if (autoCompleteMode == AutoCompleteMode.GooglePlace)
            {
                foreach (var input in inputs)
                {
                    if (input is Entry entry && !string.IsNullOrEmpty(entry.Text))
                    {
                        input.IsEnabled = false;
                    }
                    else if (input is Picker picker && picker.SelectedItem != null)
                    {
                        picker.IsEnabled = false;
                    }
                }
            }
            else if (autoCompleteMode == AutoCompleteMode.PostalCode)
            {
                var inputsToLock = new View[]
                {
                    StreetNameInput, CityInput, CountryInput
                };
                
                foreach (var input in inputsToLock)
                {
                    if (input is Entry entry && !string.IsNullOrEmpty(entry.Text))
                    {
                        input.IsEnabled = false;
                    }
                    else if (input is Picker picker && picker.SelectedItem != null)
                    {
                        picker.IsEnabled = false;
                    }
                }
            }
            else
            {
                // Any other mode, including None, unlocks every input.
                foreach (var input in inputs)
                {
                    input.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Entries are emptied and pickers deselected. Other view types are left unchanged.
        /// </summary>
        private static void ResetInput(View input)
        {
            if (input is Entry entry)
            {
                entry.Text = string.Empty;
            }
            else if (input is Picker picker)
            {
                picker.SelectedItem = null;
            }
        }
    }
}
