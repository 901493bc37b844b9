/*
 * Navigation for the app: opens its main screens, opens dialogs chosen by view model type and
 * popups chosen by Rg.Plugins.Popup page type, and closes them. The constraints tie each dialog or
 * popup to the DialogResult subtype that its returned task yields. The versions that take a
 * parameter also require that parameter to be a reference type.
 */
using System.Threading.Tasks;
using DriverApp.Models;
using DriverApp.Models.Results;

namespace DriverApp.Services.Interfaces
{
    public interface INavigationService
    {
        Task OpenSettings();

        Task OpenPlanning();

        Task OpenNightModePlanning();

        Task OpenCompletedAssignments();

        Task OpenLogin(bool animated);

        Task OpenActivity(ActivityIdParameter parameter);

        Task OpenImActivity(ActivityIdParameter parameter);

        Task<TResult> OpenDialog<TViewModel, TResult>()
            where TViewModel : class, IDialog<TResult>
            where TResult : DialogResult;

        Task<TResult> OpenDialog<TViewModel, TParameter, TResult>(TParameter parameters)
            where TViewModel : class, IDialog<TParameter, TResult>
            where TParameter : class
            where TResult : DialogResult;

        /// <summary>
        /// Takes the open dialog together with a result of the same TResult type it was opened
        /// with.
        /// </summary>
        Task CloseDialog<TResult>(IDialog<TResult> dialog, TResult result)
            where TResult : DialogResult;

        /// <summary>
        /// TPopup must be both a PopupPage and an IPopup, so the page itself carries Init and
        /// Result.
        /// </summary>
        Task<TResult> OpenPopup<TPopup, TParameter, TResult>(TParameter parameter)
            where TPopup : Rg.Plugins.Popup.Pages.PopupPage, IPopup<TParameter, TResult>
            where TParameter : class
            where TResult : DialogResult;

        Task ClosePopup();
    }
}
