/*
 * Result values for a job activity, numbered 0 through 10 in declaration order.
 */
namespace DriverApp.Domain
{
    public enum JobActivityResultType
    {
        Completed,
        TransportCompleted,
        TransportToDepot,
        TransportToDestination,
        CalledHelp,
        NoNoDamage,
        WithinSecurityPerimeter,
        ToSafeLocation,
        ToFinalDestination,
        WithoutRepairAttempt,
        NeedsSecondDriver
    }
}
