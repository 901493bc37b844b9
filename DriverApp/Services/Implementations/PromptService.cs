using System.Threading.Tasks;
using DriverApp.Models.Parameters;
using DriverApp.Models.Results;
using DriverApp.Services.Interfaces;
using DriverApp.Views.Popups;

namespace DriverApp.Services.Implementations
{
    public class PromptService : IPromptService
    {
        private readonly INavigationService _navigationService;

        public PromptService(INavigationService navigationService)
        {
            _navigationService = navigationService;
        }

        /// <summary>
        /// Title, button texts and placeholder go to the popup as given, null included.
        /// </summary>
        public async Task<MultilinePromptResult> PromptMultiLineAsync(string message, string title = null, string okText = null, string cancelText = null, string placeholder = "")
        {
            // We can't use the `Dialog` (`OpenDialog` -> `DialogPage`) solution, because it consumes all touch/gesture input
            // We can't use a simple `PopUp` solution, because it only supports 1 line entries
            var multilinePromptParameters = new MultilinePromptParameters
            {
                CancelText = cancelText,
                Placeholder = placeholder,
                Title = title,
                OkText = okText,
                Text = message,
            };
            // Completes only once the popup sets its Result.
            var multiLineText = await _navigationService.OpenPopup<MultiLinePromptPopup, MultilinePromptParameters, MultilinePromptResult>(multilinePromptParameters);
            return multiLineText;
        }
    }
}
