/*
 * Holds a single value, BreakdownAssistance, at zero.
 */
namespace DriverApp.Domain
{
    public enum IMType
    {
        BreakdownAssistance
    }
}
