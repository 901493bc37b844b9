/*
 * Holds case details: references, cause, description, kind and receipt time. ReceivedTimestamp is
 * not nullable, so an unset value reads as DateTime.MinValue.
 */
using System;

namespace DriverApp.Domain
{
    public class ImDetails
    {
        public string CaseReference { get; set; }
        public CauseType CauseType { get; set; }
        public string Description { get; set; }
        public string ExpenditureReference { get; set; }
        public IMType ImType { get; set; }
        public DateTime ReceivedTimestamp { get; set; }
    }
}
