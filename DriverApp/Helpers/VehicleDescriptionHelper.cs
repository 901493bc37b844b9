/*
 * Builds a one-line vehicle description from make, model and year for either of two DTO types,
 * e.g. "Ford", " Focus ", 2015 → "Ford Focus (2015)". Blank parts are left out, so a null item
 * gives an empty string.
 */
using System.Linq;
using DriverApp.Services.Api.Dto;

namespace DriverApp.Helpers
{
    public static class VehicleDescriptionHelper
    {
        public static string GetDescription(SalvorCompletedAssignmentVehicleDetails vehicleDetails)
        {
            return GetDescription(vehicleDetails?.Make, vehicleDetails?.Model, vehicleDetails?.YearOfManufacture);
        }

        public static string GetDescription(NightPlanningItem nightPlanningItem)
        {
            return GetDescription(nightPlanningItem?.VehicleMake, nightPlanningItem?.VehicleModel, nightPlanningItem?.YearOfManufacture);
        }

        private static string GetDescription(string make, string model, int? yearOfManufacture)
        {
            var parts = new[] { make, model, yearOfManufacture.HasValue ? $"({yearOfManufacture})" : null };

            return string.Join(" ", parts.Where(x => !string.IsNullOrWhiteSpace(x)).Select(x => x.Trim()));
        }
    }
}
