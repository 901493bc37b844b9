/*
 * Areas for additional damage. Bottom aliases Underfloor; Free and DamageFreeInspection alias
 * FreeOfDamage.
 */
namespace DriverApp.Domain
{
    public enum AdditionalDamageTypes
    {
        AllAround,
        Interior,
        Underfloor,
        FreeOfDamage,
        Bottom = Underfloor,
        Free = FreeOfDamage,
        DamageFreeInspection = FreeOfDamage
    }
}
