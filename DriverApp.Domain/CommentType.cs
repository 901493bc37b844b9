/*
 * Two comment kinds, with External as the zero default.
 */
namespace DriverApp.Domain
{
    public enum CommentType
    {
        External,
        Salvor
    }
}
