/*
 * Insurance coverage levels, with Unknown as the zero default.
 */
namespace DriverApp.Domain
{
    public enum Coverage
    {
        Unknown,
        WA,
        WAPlus,
        WACasco,
        NotInsured
    }
}
