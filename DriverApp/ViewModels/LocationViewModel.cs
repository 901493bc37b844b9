/*
 * Wraps one OrderLocation for display. The role given at construction sets a fixed icon and label,
 * and the short and full descriptions are recalculated from Location's VehicleLocation each time
 * Location changes. Two commands show either the location's remark or a given description in an
 * alert. Dispose releases the commands and both description helpers together.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using DriverApp.Domain;
using DriverApp.Models;
using DriverApp.Resources.Localization;
using DriverApp.Services.Interfaces;
using ReactiveUI;

namespace DriverApp.ViewModels
{
    public class LocationViewModel : BaseViewModel, IDisposable
    {
        private readonly IUserDialogs _userDialogs;
        private OrderLocation _location;
        private readonly ObservableAsPropertyHelper<string> _locationDescription;
        private readonly ObservableAsPropertyHelper<string> _locationFullDescription;

        /// <summary>
        /// Holds both commands and both description helpers, so one Dispose call releases all of
        /// them.
        /// </summary>
        private readonly CompositeDisposable _disposables = new CompositeDisposable();

        public OrderLocation Location
        {
            get => _location;
            set => this.RaiseAndSetIfChanged(ref _location, value);
        }

        public string IconSource { get; set; }
        public string LabelText { get; set; }
        public ActionButton ActionButton { get; set; }
        /// <summary>
        /// Set once in the constructor; as a plain property it raises no change notification.
        /// </summary>
        public bool LocationRemarkIsVisible { get; set; }

        public string LocationDescription => _locationDescription.Value;
        public string LocationFullDescription => _locationFullDescription.Value;

        public ReactiveCommand<Unit, Unit> ShowLocationRemarkPopup { get; }
        public ReactiveCommand<string, Unit> ShowLocationDetailsPopup { get; }


        public LocationViewModel(
            OrderLocation location,
            ActionButton actionButton,
            IUserDialogs userDialogs,
            LocationRole locationRole,
            ICommandCreator commandCreator,
            bool showLocationRemark = false)
        {
            _userDialogs = userDialogs;

            ShowLocationRemarkPopup = commandCreator.CreateFromTask(OnShowLocationRemarkPopup).DisposeWith(_disposables);
            ShowLocationDetailsPopup = commandCreator.CreateFromTask<string>(OnShowLocationDetailsPopup).DisposeWith(_disposables);

            Location = location;
            ActionButton = actionButton;

            // Reads the constructor's location, which must be non-null here even though the
            // description pipelines accept a null Location. The flag is worked out once and does
            // not follow later changes to Location.
            LocationRemarkIsVisible = showLocationRemark && !string.IsNullOrWhiteSpace(location.Explanation);

            // Any role other than the three listed throws, so the view model cannot be built for
            // it.
            SetUiProperties(locationRole);

            // When Location or its VehicleLocation is null, the short description shows the
            // unknown-destination text, while the full description below becomes null.
            _locationDescription = this.WhenAnyValue(x => x.Location)
                .Select(x => x?.VehicleLocation?.GetDescription() ?? AppResource.activity_destination_unknown)
                .ToProperty(this, x => x.LocationDescription)
                .DisposeWith(_disposables);

            _locationFullDescription = this.WhenAnyValue(x => x.Location)
                .Select(x => x?.VehicleLocation?.GetFullDescription())
                .ToProperty(this, x => x.LocationFullDescription)
                .DisposeWith(_disposables);
        }

        public void Dispose()
        {
            _disposables.Dispose();
        }

        private void SetUiProperties(LocationRole locationRole)
        {
            switch (locationRole)
            {
                case LocationRole.IncidentLocation:
                    IconSource = "resource://DriverApp.Resources.Icons.ic_map_marker.svg";
                    LabelText = AppResource.activity_location;
                    break;

                case LocationRole.InterimLocation:
                    IconSource = "resource://DriverApp.Resources.Icons.ic_dots.svg";
                    LabelText = AppResource.activity_interim_location;
                    break;

                case LocationRole.Destination:
                    IconSource = "resource://DriverApp.Resources.Icons.ic_finish.svg";
                    LabelText = AppResource.activity_destination;
                    break;

                default: throw new ArgumentOutOfRangeException(nameof(locationRole), locationRole, null);
            }
        }

        /// <summary>
        /// Shows the text passed as the command parameter, with no title and an OK button label
        /// read from the resources by key.
        /// </summary>
        private Task OnShowLocationDetailsPopup(string locationDescription) =>
            _userDialogs.AlertAsync(locationDescription, null, AppResource.ResourceManager.GetString("general_dialog_ok"));

        /// <summary>
        /// Reads Explanation from the current Location when the command runs, so it reflects a
        /// Location set after construction.
        /// </summary>
        private Task OnShowLocationRemarkPopup() =>
            _userDialogs.AlertAsync(Location.Explanation, null, AppResource.ResourceManager.GetString("general_dialog_ok"));
    }
}
