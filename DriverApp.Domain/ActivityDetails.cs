/*
 * Carries everything shown for one job activity: where it happens and where the vehicle goes, the
 * customer, contacts, insurer, damage, signature, linked orders and vehicle data. It is a plain
 * property bag with no logic. Reference properties start as null until the code that fills them
 * assigns a value.
 */
using System;
using System.Collections.Generic;

namespace DriverApp.Domain
{
    public class ActivityDetails
    {
        public Guid Id { get; set; }
        public OrderLocation ActivityLocation { get; set; }
        public JobActivityType ActivityType { get; set; }
        public IEnumerable<ContactInfo> Contacts { get; set; }
        public string CustomerName { get; set; }
        public Damage Damage { get; set; }
        public OrderLocation Destination { get; set; }
        public string DetailDescription { get; set; }
        public DateTime? ExecuteBefore { get; set; }
        /// <summary>
        /// This flag is stored separately from InterimLocations, and nothing here keeps the two in
        /// step.
        /// </summary>
        public bool HasInterimLocation { get; set; }
        public ImDetails ImDetails { get; set; }
        public Guid ImOrderId { get; set; }
        public string InsuranceCompanyName { get; set; }
        public string InsuranceCompanyLabel { get; set; }
        public IEnumerable<OrderLocation> InterimLocations { get; set; }
        public bool IsPriority { get; set; }
        public JobType JobType { get; set; }
        public DateTime? ReportedAt { get; set; }
        public Signature Signature { get; set; }
        public ActivityStatus Status { get; set; }
        public IEnumerable<LinkedOrder> LinkedOrders { get; set; }
        public VehicleDetails VehicleDetails { get; set; }
        public string CauseType { get; set; }
    }

}
