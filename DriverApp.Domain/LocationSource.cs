/*
 * Location origins, with Unknown as the zero default.
 */
namespace DriverApp.Domain
{
    public enum LocationSource
    {
        Unknown,
        Google,
        RelationAddress,
        Road
    }
}
