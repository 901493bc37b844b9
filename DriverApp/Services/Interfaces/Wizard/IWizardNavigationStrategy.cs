/*
 * Once attached to a wizard, picks its next and previous page indexes and computes its progress.
 */
namespace DriverApp.Services.Interfaces.Wizard
{
    public interface IWizardNavigationStrategy
    {
        void AttachToWizard(IWizard wizard);

        int GetIndexOfNextPage();

        int GetIndexOfPreviousPage();

        int GetProgress();
    }
}
