/*
 * Holds one employee entry as plain data with no logic. The service end date is nullable, so an
 * open-ended service period can be represented.
 */
namespace DriverApp.Services.Api.Dto
{
    using System;

    using Domain;

    public class EmployeeListItem
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string EmployeeNumber { get; set; }

        public FunctionType Function { get; set; }

        public DateTimeOffset ServiceStartDate { get; set; }

        public DateTimeOffset? ServiceEndDate { get; set; }

        public string TowingVehicleId { get; set; }
    }
}
