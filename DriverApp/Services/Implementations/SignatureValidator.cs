/*
 * Decides whether an activity still needs a signature and, if it does, asks the user to confirm
 * continuing without one. Validate returns the user's answer, or true when no signature is needed.
 * IsSignatureNeeded runs an ordered series of checks, and the last of them compares the activity's
 * location with its destination.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using DriverApp.Domain;
using DriverApp.Resources.Localization;
using DriverApp.Services.Interfaces;

namespace DriverApp.Services.Implementations
{
    public class SignatureValidator : ISignatureValidator
    {
        private readonly IUserDialogs _dialog;

        public SignatureValidator(IUserDialogs dialog)
        {
            _dialog = dialog;
        }

        public async Task<bool> Validate(ActivityDetails activity)
        {
            if (IsSignatureNeeded(activity))
            {
                var result = await _dialog.ConfirmAsync(
                    AppResource.activity_no_signature_dialog_description,
                    AppResource.activity_no_signature_dialog_title,
                    AppResource.activity_no_signature_dialog_yes,
                    AppResource.activity_no_signature_dialog_no
                );
                // ConfirmAsync gives true when the user picks the yes button, so true means going
                // ahead without a signature.
                return result;
            }

            return true;
        }

        public bool IsSignatureNeeded(ActivityDetails activity)
        {
            // The order of evaluation is important here
            if (activity.JobType == JobType.QualityControl)
            {
                return false;
            }

            // A signature counts only when both the autograph and the email are present; either
            // one alone falls through to the later checks.
            if (!string.IsNullOrEmpty(activity.Signature?.Autograph))
            {
                if (!string.IsNullOrEmpty(activity.Signature?.Email))
                {
                    return false;
                }
            }

            // Unless the activity is UnloadDestination or the job is Kco, a signature is always
            // needed. Only those two cases reach the location comparison.
            if (activity.ActivityType != JobActivityType.UnloadDestination && activity.JobType != JobType.Kco)
            {
                return true;
            }

            // ActivityLocation must be non-null here; only the Destination side is accessed
            // null-safely.
            if (CompareLocationsForLastActivity(activity.ActivityLocation.VehicleLocation,
                activity.Destination?.VehicleLocation))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Postal locations match on house number plus postal code, and geo locations on latitude
        /// plus longitude. Any other RoadType of the first location returns false. For example,
        /// Postal house number "12", postal code "1000" against the same pair gives true; a
        /// different postal code gives false.
        /// </summary>
        private static bool CompareLocationsForLastActivity(VehicleLocation one, VehicleLocation other)
        {
            if (one.RoadType == RoadType.Postal)
            {
                if (one.Address.HouseNumber == other?.Address?.HouseNumber)
                {
                    if (one.Address.PostalCode == other?.Address?.PostalCode)
                    {
                        return true;
                    }
                }
            }
            else if (one.RoadType == RoadType.Geo)
            {
                // Coordinates are compared for exact equality, so no tolerance is applied.
                if (one.Latitude == other?.Latitude)
                {
                    if (one.Longitude == other?.Longitude)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
