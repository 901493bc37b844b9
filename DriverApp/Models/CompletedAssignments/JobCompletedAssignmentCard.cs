/*
 * Wraps one completed assignment list item as a card and builds all its display strings once in
 * the constructor. These are the location description, the formatted licence plate, the en-route
 * and finished times as local HH:mm, and a vehicle description.
 */
using DriverApp.Services.Api.Dto;
using DriverApp.Helpers;

namespace DriverApp.Models.CompletedAssignments
{
    public class JobCompletedAssignmentCard : CompletedAssignmentCard
    {
        public SalvorCompletedAssignmentListItem Item { get; }

        public string LocationDescription { get; }
        public string EnrouteTimestampFormatted { get; }
        public string FinishedTimestampFormatted { get; }
        public string FormattedLicensePlate { get; }
        public string VehicleDescription { get; } = string.Empty;

        public JobCompletedAssignmentCard(SalvorCompletedAssignmentListItem item)
        {
            this.Item = item;

            this.LocationDescription = item.Location.AsVehicleLocation().GetDescription();
            // When VehicleDetails is missing, the null-conditional reads pass a null plate and a
            // null foreign flag to TryFormat.
            this.FormattedLicensePlate = LicensePlateFormatter.TryFormat(item.VehicleDetails?.LicensePlate, item.VehicleDetails?.IsForeign);
            // The time is converted to device local time first; for example, an instant at 14:05
            // UTC shows as 16:05 on a device at UTC+2.
            EnrouteTimestampFormatted = Item.EnRouteTimestamp.ToLocalTime().ToString("HH:mm");
            // FinishedTimestamp is nullable, so with no finish time FinishedTimestampFormatted
            // stays null.
            FinishedTimestampFormatted = Item.FinishedTimestamp?.ToLocalTime().ToString("HH:mm");
            // Without vehicle details, VehicleDescription keeps its initial empty string rather
            // than null.
            if (item.VehicleDetails != null)
            {
                VehicleDescription = VehicleDescriptionHelper.GetDescription(item.VehicleDetails);
            }
        }
    }
}
