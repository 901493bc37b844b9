/*
 * Runs the sign-in screen. The Login command first checks connectivity, then asks the
 * authentication service to log in with the bound Username and Password. It then loads the current
 * user and opens either night-mode planning or normal planning, depending on the user's roles.
 * IsLoading is set for the whole attempt and reset in a finally block, so it clears on every exit
 * path: early returns after an alert, success, and thrown exceptions. VersionLabelText joins a
 * localized label with the installed app version.
 */
using System.Reactive;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using ReactiveUI;
using Splat;
using DriverApp.Services;
using DriverApp.Services.Api;
using DriverApp.Services.Interfaces;
using FFImageLoading;

using Acr.UserDialogs;
using DriverApp.Resources.Localization;
using Xamarin.Essentials;

namespace DriverApp.ViewModels.Authentication
{
    public class LoginViewModel : BaseViewModel
    {
        readonly IAuthenticationService _authenticationService;
        readonly IConnectivityService _connectivity;
        readonly INavigationService _navigationService;
        readonly IUserDialogs _userDialog;

        public ReactiveCommand<Unit, Unit> Login { get; }

        string _password;
        public string Password
        {
            get => _password;
            set
            {
                this.RaiseAndSetIfChanged(ref _password, value);
            }
        }

        string _username;
        public string Username
        {
            get => _username;
            set
            {
                this.RaiseAndSetIfChanged(ref _username, value);
            }
        }

        /// <summary>
        /// Recomputed on every read and raises no change notification, unlike Username and
        /// Password.
        /// </summary>
        public string VersionLabelText => AppResource.general_version + ": " + Xamarin.Essentials.VersionTracking.CurrentVersion;

        public LoginViewModel(
            IUserDialogs userDialog, 
            INavigationService navigationService,
            IAuthenticationService authenticationService,
            IConnectivityService connectivity,
            ICommandCreator commandCreator)
        {
            _connectivity = connectivity;
            _userDialog = userDialog;
            _navigationService = navigationService;
            _authenticationService = authenticationService;
            Login = commandCreator.CreateFromTask(OnLogin);
        }

        async Task OnLogin()
        {
            IsLoading = true;
            try
            {
                // Checked before any network call; with no connection the user gets an alert and
                // the authentication service is never called.
                if (!_connectivity.IsConnected)
                {
                    await _userDialog.AlertAsync(AppResource.no_connection_alert);
                    return;
                }
                // Reads the backing fields, so the credentials sent are whatever the bindings last
                // wrote, which may be null if nothing was typed.
                var loginResult = await _authenticationService.Login(_username, _password);
                if (!loginResult)
                {
                    await _userDialog.AlertAsync(AppResource.login_error);
                    return;
                }
                var user = await _authenticationService.GetCurrentUser();
                // Only a user who has the night-mode dispatcher role and lacks DriverAppUser goes
                // to night-mode planning; a user with both roles, or with neither, goes to normal
                // planning.
                if (user.Principal.IsInRole("DriverAppNightModeDispatcher") && !user.Principal.IsInRole("DriverAppUser"))
                {
                    await _navigationService.OpenNightModePlanning();
                    return;
                }
                await _navigationService.OpenPlanning();
            }
            finally
            {
                IsLoading = false;
            }
        }
    }
}
