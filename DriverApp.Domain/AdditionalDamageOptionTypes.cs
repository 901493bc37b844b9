/*
 * Additional damage answers. NoOption, HasDamage and HasNoDamage alias None, No and Yes.
 */
namespace DriverApp.Domain
{
    public enum AdditionalDamageOptionTypes
    {
        None,
        Yes,
        No,
        Uncontrollable,
        NoOption = None,
        HasDamage = No,
        HasNoDamage = Yes
    }
}
