/*
 * Result of the location edit dialog, holding either a main-road location or an address location.
 * Each public constructor sets LocationType to match the model it receives and marks the result
 * successful, leaving the other model null.
 */
using DriverApp.Models.LocationEditDialogScreen;
using DriverApp.Services.Api.Dto;

namespace DriverApp.Models.Results
{
    public class EditLocationResult : DialogResult
    {
        public LocationType LocationType { get; }

        public AddressModel AddressModel { get; }
        public MainRoadModel MainRoadModel { get; }

        public EditLocationResult(MainRoadModel model)
        {
            LocationType = LocationType.MainRoad;
            MainRoadModel = model;
            Success = true;
        }

        public EditLocationResult(AddressModel model)
        {
            LocationType = LocationType.Address;
            AddressModel = model;
            Success = true;
        }

        private EditLocationResult()
        {
            Success = false;
        }

        /// <summary>
        /// Hides DialogResult.Cancel so callers get an EditLocationResult with Success false,
        /// LocationType at its default value and both models null.
        /// </summary>
        public static new EditLocationResult Cancel()
        {
            return new EditLocationResult();
        }
    }
}
