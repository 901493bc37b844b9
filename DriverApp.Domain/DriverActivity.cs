/*
 * Describes one activity a driver carries out within an order: its type, checklist, details,
 * priority and the vehicle's plate.
 */
using System;
using System.Collections.Generic;

namespace DriverApp.Domain
{
    public class DriverActivity
    {
        public Guid ActivityId { get; set; }
        public JobActivityType ActivityType { get; set; }
        public IEnumerable<ChecklistItem> Checklist { get; set; }
        public ImDetails ImDetails { get; set; }
        public bool IsPriority { get; set; }
        public JobType JobType { get; set; }
        /// <summary>
        /// This named tuple holds the plate text and whether the plate is foreign; it defaults to
        /// (null, false).
        /// </summary>
        public (string LicensePlate, bool IsForeign) LicensePlate { get; set; }
        public Guid OrderId { get; set; }
        public OrderType OrderType { get; set; }
    }
}
