/*
 * Wires the authentication service's event streams to app-wide reactions. Expiry opens login and
 * then shows an alert. Logout runs backend and device cleanup on the task pool while a separate
 * subscription opens login on the main thread. Login registers the push token, and login and token
 * events refresh the user id reported to App Center. Initialize sets up these subscriptions; the
 * constructor only stores dependencies. Each private helper catches and reports its own exception,
 * so a failing cleanup step does not stop the steps after it.
 */
using System;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Akavache;
using Microsoft.AppCenter;
using Microsoft.Extensions.Logging;
using DriverApp.Extensions;
using DriverApp.PlatformServices;
using DriverApp.Resources.Localization;
using DriverApp.Services;
using DriverApp.Services.ErrorTracking;
using DriverApp.Services.Interfaces;
using ReactiveUI;

namespace DriverApp.Setup
{
    public partial class AuthenticationBehaviour
    {
	    private readonly IAuthenticationService _authService;
	    private readonly IPlatformFirebaseService _firebaseService;
	    private readonly IBlobCache _localMachineCache;
	    private readonly ILogger<AuthenticationBehaviour> _logger;
	    private readonly INavigationService _navigationService;
	    private readonly ISecureBlobCache _secureBlobCache;
	    private readonly IUserDialogs _userDialog;

	    public AuthenticationBehaviour(
		    IAuthenticationService authService,
		    ILogger<AuthenticationBehaviour> logger,
		    IPlatformFirebaseService firebaseService,
		    INavigationService navigationService,
		    IBlobCache localMachineCache,
		    ISecureBlobCache secureBlobCache,
		    IUserDialogs userDialog)
	    {
		    _userDialog = userDialog;
		    _secureBlobCache = secureBlobCache;
		    _localMachineCache = localMachineCache;
		    _navigationService = navigationService;
		    _firebaseService = firebaseService;
		    _logger = logger;
		    _authService = authService;
	    }

	    private async Task ForgetApiToken()
	    {
		    try
		    {
			    await _authService.DeleteApiToken();
		    }
		    catch (Exception e)
		    {
			    ErrorTracker.TrackError(e);
			    _logger.LogCritical(e, "Failed to delete api token.");
		    }
	    }

	    private async Task UnregisterFirebaseTokenOnDevice()
	    {
		    try
		    {
			    await _firebaseService.DeleteInstanceId();
		    }
		    catch (Exception e)
		    {
			    ErrorTracker.TrackError(e);
			    _logger.LogCritical(e, "Failed to delete firebase instance.");
		    }
	    }

	    /// <summary>
	    /// The token string is read from the device here, while the device instance is deleted only
	    /// later in the logout sequence.
	    /// </summary>
	    private async Task UnregisterFirebaseTokenInBackend()
	    {
		    try
		    {
			    var token = await _firebaseService.GetTokenString();

			    await _authService.DeleteFireBaseToken(token);
		    }
		    catch (Exception e)
		    {
			    ErrorTracker.TrackError(e);
			    _logger.LogCritical(e, "Failed to delete firebase token.");
		    }
	    }

	    public void Initialize()
	    {
		    // Concat finishes each expiry's navigation and alert before the next one starts, so a
		    // burst of expiry events is handled one at a time instead of overlapping.
		    _authService.Events.TokenExpired
			    .ObserveOn(RxApp.MainThreadScheduler)
			    .Select(_ => Observable.FromAsync(async () =>
			    {
				    await _navigationService.OpenLogin(false);
				    await _userDialog.AlertAsync(AppResource.session_expired);
			    }))
			    .Concat()
			    .Subscribe();

			_authService.Events.LoggingOut
			    .ObserveOn(RxApp.TaskpoolScheduler)
			    .Select(_ => Observable.FromAsync(async () =>
			    {
				    // Cleanup order is backend push token, then API token, then device instance,
				    // then both caches; each step runs even if an earlier one failed.
				    await UnregisterFirebaseTokenInBackend();
					await ForgetApiToken();
				    await UnregisterFirebaseTokenOnDevice();

				    try
				    {
					    await _localMachineCache.InvalidateAll().ToTask().ConfigureAwait(false);
					    await _secureBlobCache.InvalidateAll().ToTask().ConfigureAwait(false);
				    }
				    catch (Exception e)
				    {
						ErrorTracker.TrackError(e);
					    _logger.LogCritical(e, "Failed to clear caches.");
				    }
			    }))
			    .Concat()
			    .Subscribe();

		    // This second subscription to the same event opens login on the main thread
		    // independently of the cleanup above, with no ordering between the two.
		    _authService.Events.LoggingOut.ObserveOn(RxApp.MainThreadScheduler)
				    .Select(_ => Observable.FromAsync(async () => await _navigationService.OpenLogin(true)))
				    .Concat()
				    .Subscribe();

            // StartWith pushes one value at once, so the user id is also set at start-up. Switch
            // drops the previous user observation whenever a newer event arrives. A null user
            // gives an empty string, and a user without a name falls back to the string form of
            // UserId.
            Observable
                .Merge(
	                _authService.Events.LoggedIn.AsUnit(),
	                _authService.Events.TokenReceived.AsUnit(),
	                _authService.Events.TokenRefreshed.AsUnit()
	            )
                .ObserveOn(RxApp.TaskpoolScheduler)
                .StartWith(Unit.Default)
                .Select(ObserveCurrentUser)
                .Switch()
                .Select(x => x?.Name ?? x?.UserId.ToString() ?? string.Empty)
				.Subscribe(AppCenter.SetUserId);

            _authService.Events.LoggedIn.ObserveOn(RxApp.TaskpoolScheduler)
			    .Select(_ => Observable.FromAsync(async () =>
			    {
				    try
				    {
					    var token = await _firebaseService.GetTokenString();
					    // With no token yet, a fetch is started and this run ends without updating
					    // the backend.
					    if (string.IsNullOrEmpty(token))
					    {
						    _firebaseService.FetchFireBaseToken();
						    return;
					    }

					    await _authService.AddOrUpdateFireBaseToken(token);
				    }
				    catch (Exception e)
				    {
					    ErrorTracker.TrackError(e);
					    _logger.LogCritical(e, "Could not update firebase token.");
				    }
			    }))
			    .Concat()
			    .Subscribe();

		    _authService.Events.Error
			    .Subscribe(error =>
			    {
					ErrorTracker.TrackError(error.Error, new() {{"source", error.Source}});
				    _logger.LogError(error.Error, error.Source);
			    });
		}
    }
}
