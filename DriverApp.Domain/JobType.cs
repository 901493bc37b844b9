/*
 * Kinds of job, numbered from 0 in declaration order with StandardOrder as the default.
 * DriverActivity carries one.
 */
namespace DriverApp.Domain
{
    public enum JobType
    {
        StandardOrder,
        Assistance,
        Crane,
        DropOffFromContainer,
        PickUpInContainer,
        ImActivitySync,
        InternationalRoundTrip,
        Kco,
        MechanicStandby,
        QualityControl,
        RecoveryPoint
    }
}
