/*
 * Road location kinds. Postal aliases Address and Geo aliases Coordinates.
 */
namespace DriverApp.Domain
{
    public enum RoadType
    {
        Unknown,
        Address,
        MainRoad,
        Coordinates,
        Postal = Address,
        Geo = Coordinates
    }
}
