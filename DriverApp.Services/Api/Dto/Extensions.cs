/*
 * Flattens night-planning orders and assigned jobs into the shared NightPlanningItem shape by
 * copying properties one to one, so one list can hold both kinds. Neither overload checks its
 * argument for null, so a null receiver throws a NullReferenceException on the first property
 * read.
 */
namespace DriverApp.Services.Api.Dto
{
    public static class Extensions
    {
        /// <summary>
        /// Copies the order's fields. TimestampAssignedAt and every Assigned*, OrderStatus and
        /// charter property stay at their defaults, because an order carries no such data.
        /// ValidationResults is assigned by reference, so the item and the order share one list.
        /// </summary>
        public static NightPlanningItem ToItem(this NightPlanningOrder order)
        {
            return new NightPlanningItem
                       {
                           OrderId = order.OrderId,
                           ImOrderId = order.ImOrderId,
                           OrderType = order.OrderType,
                           TimestampCreated = order.TimestampCreated,
                           LocationDescription = order.LocationDescription,
                           JobId = order.JobId,
                           CustomerId = order.CustomerId,
                           CustomerName = order.CustomerName,
                           OrderNote = order.OrderNote,
                           ValidationResults = order.ValidationResults,
                           WebAppUrl = order.WebAppUrl,
                           LicensePlate = order.LicensePlate,
                           CauseType = order.CauseType,
                           VehicleMake = order.VehicleMake,
                           VehicleModel = order.VehicleModel,
                           YearOfManufacture = order.YearOfManufacture,
                           DriverName = order.DriverName,
                           DriverPhone = order.DriverPhone
                       };
        }

        /// <summary>
        /// Copies the job's fields, including its assignment, driver, towing vehicle, status and
        /// charter data. ValidationResults is never set here and stays null, because the job type
        /// has no such property.
        /// </summary>
        public static NightPlanningItem ToItem(this NightPlanningAssignedJob job)
        {
            return new NightPlanningItem
                       {
                           OrderId = job.OrderId,
                           ImOrderId = job.ImOrderId,
                           OrderType = job.OrderType,
                           TimestampCreated = job.TimestampCreated,
                           TimestampAssignedAt = job.TimestampAssignedAt,
                           LocationDescription = job.LocationDescription,
                           JobId = job.JobId,
                           CustomerId = job.CustomerId,
                           CustomerName = job.CustomerName,
                           OrderNote = job.OrderNote,
                           LicensePlate = job.LicensePlate,
                           CauseType = job.CauseType,
                           VehicleMake = job.VehicleMake,
                           VehicleModel = job.VehicleModel,
                           YearOfManufacture = job.YearOfManufacture,
                           DriverName = job.DriverName,
                           DriverPhone = job.DriverPhone,
                           WebAppUrl = job.WebAppUrl,
                           AssignedDriverId = job.AssignedDriverId,
                           AssignedDriverName = job.AssignedDriverName,
                           AssignedTowingVehicleId = job.AssignedTowingVehicleId,
                           AssignedTowingVehicleLicensePlate = job.AssignedTowingVehicleLicensePlate,
                           AssignedTowingVehicleFleetnumber = job.AssignedTowingVehicleFleetnumber,
                           AssignedTowingVehicleType = job.AssignedTowingVehicleType,
                           OrderStatus = job.OrderStatus,
                           AssignedCharterId = job.AssignedCharterId,
                           AssignedCharterName = job.AssignedCharterName
                       };
        }
    }
}
