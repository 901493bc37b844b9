/*
 * Identifies another order by its id, number and license plate text.
 */
using System;

namespace DriverApp.Domain
{
    public class LinkedOrder
    {
        public Guid OrderId { get; set; }
        public string OrderNumber { get; set; }
        public string Licenseplate { get; set; }
    }
}
