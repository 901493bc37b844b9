/*
 * Gives the status an activity moves to on the driver's next step: Assigned → Enroute → Arrived →
 * Started → Done. A round trip goes from Arrived straight to Completed.
 */
using DriverApp.Domain;

namespace DriverApp.Helpers
{
    public static class DriverStateHelper
    {
        public static ActivityStatus NextDriverState(this ActivityStatus currentStatus, bool isRoundTrip)
        {
            switch (currentStatus)
            {
                case ActivityStatus.Assigned:
                    return ActivityStatus.Enroute;
                case ActivityStatus.Enroute:
                    return ActivityStatus.Arrived;
                case ActivityStatus.Arrived:
                    return isRoundTrip ? ActivityStatus.Completed : ActivityStatus.Started;
                case ActivityStatus.Started:
                    // A round trip that is already in Started also moves to Completed.
                    return isRoundTrip ? ActivityStatus.Completed : ActivityStatus.Done;
                default:
                    // A finished activity goes back to the last step before finishing.
                    return isRoundTrip ? ActivityStatus.Arrived : ActivityStatus.Started;
            }
        }
    }
}
