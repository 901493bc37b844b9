/*
 * Planning-list header for the assigned towing vehicle; the constructor's showWarning argument is
 * stored as IsTowingVehicleSwitch.
 */
using DriverApp.Domain;

namespace DriverApp.Models.PlanningPage
{
    public class PlanningTowingVehicleListHeader : CardItem
    {
        public TowingVehicle AssignedTowingVehicle { get; }

        public bool IsTowingVehicleSwitch { get; }

        public PlanningTowingVehicleListHeader(TowingVehicle assignedTowingVehicle, bool showWarning)
        {
            AssignedTowingVehicle = assignedTowingVehicle;
            IsTowingVehicleSwitch = showWarning;
        }
    }
}
