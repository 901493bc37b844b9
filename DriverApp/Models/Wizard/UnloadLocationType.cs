/*
 * Says whether an unload goes to an interim location or to the destination.
 */
namespace DriverApp.Models.Wizard
{
    public enum UnloadLocationType
    {
        TransportToInterimLocation,
        TransportToDestination
    }
}
