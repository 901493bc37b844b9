/*
 * The autocomplete modes of the location edit screen: off, postal code, Google place or result.
 */
namespace DriverApp.Models.LocationEditDialogScreen
{
    public enum AutoCompleteMode
    {
        None,
        PostalCode,
        GooglePlace,
        Result
    }
}
