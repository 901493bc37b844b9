/*
 * Immutable pairing of a DriveShaft value with the title shown for it in a vehicle picker.
 */
using DriverApp.Domain;

namespace DriverApp.Models.VehiclePage
{
    public class DriveShaftItem
    {
        public DriveShaft DriveShaft { get; }

        public string Title { get; }

        public DriveShaftItem(DriveShaft driveShaft, string value)
        {
            DriveShaft = driveShaft;
            Title = value;
        }
    }
}
