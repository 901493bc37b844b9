/*
 * Shows a popup with a title, a message and a multi-line editor, and hands the user's answer to
 * whoever awaits Result. The constructor creates the result source and two commands, and binds the
 * page to itself. Init fills the labels, button texts and placeholder from the parameters. Either
 * button completes Result with the editor text and a success flag, then closes the popup through
 * the navigation service.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using DriverApp.Models.Parameters;
using DriverApp.Models.Results;
using DriverApp.Resources.Localization;
using DriverApp.Services.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverApp.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MultiLinePromptPopup : Rg.Plugins.Popup.Pages.PopupPage, IPopup<MultilinePromptParameters, MultilinePromptResult>
    {
        private readonly INavigationService _navigationService;

        public MultiLinePromptPopup(INavigationService navigationService)
        {
            _navigationService = navigationService;
            
            InitializeComponent();

            Result = new TaskCompletionSource<MultilinePromptResult>();
            OnConfirmButtonClicked = new Xamarin.Forms.Command(() => HandleCommand(true));
            OnCancelButtonClicked = new Xamarin.Forms.Command(() => HandleCommand(false));
            // Binding to the page itself lets the XAML reach both command properties.
            BindingContext = this;
        }

        public TaskCompletionSource<MultilinePromptResult> Result { get; }

        public ICommand OnConfirmButtonClicked { get; private set; }

        public ICommand OnCancelButtonClicked { get; private set; }

        public void Init(MultilinePromptParameters parameter)
        {
            TextLabel.Text = parameter.Text;
            TitleLabel.Text = parameter.Title;
            // A null OK text falls back to the localized default label.
            ConfirmButton.Text = parameter.OkText ?? AppResource.general_dialog_ok;
            CancelButton.Text = parameter.CancelText ?? AppResource.general_dialog_cancel;
            Editor.Placeholder = parameter.Placeholder;
        }

        private void HandleCommand(bool isConfirmed)
        {
            var result = new MultilinePromptResult
            {
                Success = isConfirmed,
                Text = Editor.Text
            };

            // TrySetResult ignores a second completion, so a repeated tap does not throw.
            Result.TrySetResult(result);

            _navigationService.ClosePopup();
        }
    }
}
