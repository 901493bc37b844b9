/*
 * Kinds of damage marked at a DamageLocation point.
 */
namespace DriverApp.Domain
{
    public enum DamageType
    {
        Scratch,
        Dent,
        Breakage
    }
}
