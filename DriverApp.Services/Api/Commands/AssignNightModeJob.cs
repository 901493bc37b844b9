/*
 * Command passed to INightPlanningClient.Assign; the ids are strings, while TenantId is an int.
 */
namespace DriverApp.Services.Api.Commands
{
    public class AssignNightModeJob
    {
        public string Id { get; set; }

        public int TenantId { get; set; }

        public string SalvorId { get; set; }

        public string TowingVehicleId { get; set; }

    }

}
