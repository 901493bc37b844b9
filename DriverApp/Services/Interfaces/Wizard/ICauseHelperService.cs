/*
 * Holds the cause selected in the wizard as a settable string.
 */
namespace DriverApp.Services.Interfaces.Wizard
{
    public interface ICauseHelperService
    {
        string SelectedCause { get; set; }
    }
}
