/*
 * Dialog result carrying the location the user picked from a search.
 */
using DriverApp.Domain;

namespace DriverApp.Models.Results
{
    public class LocationSearchDialogResult : DialogResult
    {
        public LocationSearchResult SearchResult { get; set; }
    }
}
