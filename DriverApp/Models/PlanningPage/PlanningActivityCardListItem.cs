/*
 * One activity card in the planning list. It is built once from the domain activity, its towing
 * order, a priority flag and the driver's license plate, and all four are read-only after
 * construction.
 */
using DriverApp.Domain;

namespace DriverApp.Models.PlanningPage
{
    public class PlanningActivityCardListItem : CardItem
    {
        public DriverActivity DriverActivity { get; }

        public bool IsPriority { get; }

        public string LicensePlateDriver { get; }

        public TowingOrder TowingOrder { get; }

        public PlanningActivityCardListItem(
            bool isPriority,
            TowingOrder towingOrder,
            DriverActivity driverActivity,
            string licensePlateDriver)
        {
            LicensePlateDriver = licensePlateDriver;
            DriverActivity = driverActivity;
            IsPriority = isPriority;
            TowingOrder = towingOrder;
        }
    }
}
