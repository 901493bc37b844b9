/*
 * Names the roles a location plays: incident, interim, destination or main road.
 */
namespace DriverApp
{
    public enum LocationRole
    {
        IncidentLocation,
        InterimLocation,
        Destination,
        MainRoad
    }
}
