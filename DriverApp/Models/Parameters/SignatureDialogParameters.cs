/*
 * Reactive input for the signature dialog; setting its title to a different value raises a change
 * notification.
 */
using ReactiveUI;

namespace DriverApp.Models.Parameters
{
    public class SignatureDialogParameters : ReactiveObject
    {
        private string _dialogTitle;
        public string DialogTitle
        {
            get { return _dialogTitle; }
            set { this.RaiseAndSetIfChanged(ref _dialogTitle, value); }
        }
    }
}
