/*
 * Activity status values. Completed is another name for Done's value.
 */
namespace DriverApp.Domain
{
    public enum ActivityStatus
    {
        Assigned,
        Enroute,
        Arrived,
        Started,
        Done,
        Completed = Done
    }
}
