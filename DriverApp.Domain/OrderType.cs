/*
 * Kinds of order, numbered 0 through 8, with Delivery as the default.
 */
namespace DriverApp.Domain
{
    public enum OrderType
    {
        Delivery,
        RecoveryOnly,
        Assistance,
        LeaveAtWorkshop,
        LeaveAtRepairsite,
        Transportation,
        RecoveryAndTransportation,
        Challenge,
        Tow
    }
}
