/*
 * Immutable pairing of a Coverage value with the title shown for it in a picker.
 */
using DriverApp.Domain;

namespace DriverApp.Models.DriverPage
{
    public class CoverageItem
    {
        public Coverage Coverage { get; }

        public string Title { get; }

        public CoverageItem(Coverage coverage, string value)
        {
            Coverage = coverage;
            Title = value;
        }
    }
}
