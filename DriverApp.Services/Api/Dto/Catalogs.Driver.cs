/*
 * Plain transfer shapes for driver catalogs: depots with the driver's depot id, breakdown and
 * salvage causes, customers, an Autograph string and the night planning state.
 */
using System;
using System.Collections.Generic;

namespace DriverApp.Services.Api.Dto
{
    public class DepotList
    {
        public List<Depot> Depots { get; set; }

        /// <summary>
        /// Null when no depot id is given.
        /// </summary>
        public Guid? DriverDepotId { get; set; }
    }

    public class Depot
    {
        public Guid Id { get; set; }

        public string Name { get; set; }
    }

    public class CauseAndSolutionsDto
    {
        /// <summary>
        /// Breakdown causes carry their own solution lists and are split by successful and
        /// unsuccessful outcome. Salvage causes are bare strings.
        /// </summary>
        public List<CauseDto> BreakdownSuccessfulCauses { get; set; }

        public List<CauseDto> BreakdownUnsuccessfulCauses { get; set; }

        public List<string> SalvageCauses { get; set; }
    }

    public class CauseDto
    {
        public string Cause { get; set; }

        public List<string> AvailableSolutions { get; set; }
    }

    public class Customer
    {
        public Guid Id { get; set; }

        public string Name { get; set; }
    }

    public class CustomerList
    {
        public List<Customer> Customers { get; set; }
    }

    public class AutographModel
    {
        public string Autograph { get; set; }
    }

    public class NightPlanningState
    {
        public bool IsLoading { get; set; }

        public bool NightModeEnabled { get; set; }

        public IEnumerable<NightPlanningOrder> Orders { get; set; }

        public IEnumerable<NightPlanningAssignedJob> AssignedJobs { get; set; }
    }
}
