/*
 * Vehicle classes, with Light as the zero default.
 */
namespace DriverApp.Domain
{
    public enum VehicleType
    {
        Light,
        Heavy,
        Bike,
        Scooter
    }
}
