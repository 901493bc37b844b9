/*
 * Holds one selected cause string as mutable shared state, null until set.
 */
using DriverApp.Services.Interfaces.Wizard;

namespace DriverApp.Services.Implementations.Wizard
{
    public class CauseHelperService : ICauseHelperService
    {
        public string SelectedCause { get; set; }
    }
}
