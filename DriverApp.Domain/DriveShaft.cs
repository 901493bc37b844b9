/*
 * Drive shaft options. Undefined aliases DriveShaftUnknown; All and Both alias DriveShaftAll.
 */
namespace DriverApp.Domain
{
    public enum DriveShaft
    {
        DriveShaftUnknown,
        DriveShaftAll,
        DriveShaftFront,
        DriveShaftRear,
        Undefined = DriveShaftUnknown,
        All = DriveShaftAll,
        Both = DriveShaftAll
    }
}
