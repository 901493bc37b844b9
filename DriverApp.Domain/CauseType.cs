/*
 * Cause categories, with NotSet as the zero default.
 */
namespace DriverApp.Domain
{
    public enum CauseType
    {
        NotSet,
        Breakdown,
        Accident,
        UnattendedVehicle,
        ToProblem
    }
}
