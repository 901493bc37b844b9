/*
 * Manages the signed-in session: it logs in through the auth client, keeps the returned token both
 * in memory and in the secure blob cache under a fixed key, renews it with the refresh token, and
 * builds the current user from the JWT access token. Each public operation runs inside
 * ProcessRequest, tagged with its name. Reads and refreshes of the token share a single-permit
 * semaphore, so only one of them runs at a time. The in-memory token and the static CurrentUser
 * are cleared on expiry or when the API token is deleted, and every outcome is reported to
 * subscribers through the events object.
 */
using DriverApp.Services.Api;
using DriverApp.Services.Api.Dto;
using Akavache;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.ApplicationInsights.DataContracts;
using DriverApp.Services.ErrorTracking;

namespace DriverApp.Services
{
    public class AuthenticationService : AppServiceBase, IAuthenticationService, IDisposable
    {
        public IAuthenticationEvents Events => _events;

        /// <summary>
        /// How long token reads and refreshes wait for the semaphore. On timeout a refresh returns
        /// false and GetAuthToken returns null, so a slow holder looks the same as having no token,
        /// for example to IsAuthenticated.
        /// </summary>
        private static TimeSpan DefaultTimeout { get; } = TimeSpan.FromSeconds(15);

        public AuthenticationService(IAuthenticationClient authClient,
                                     ILogger<AuthenticationService> logger,
                                     IDriverAppTelemetryClient telemetryClient,
                                     IBlobCache localMachineCache,
                                     ISecureBlobCache secureCache,
                                     IConnectivityService connectivityService) : base(telemetryClient)
        {
            // Only the two caches are checked here and throw on null; the client, logger and
            // connectivity service are stored as given.
            _secureCache = secureCache ?? throw new ArgumentNullException(nameof(secureCache), "Missing secure cache! It might not be set up in dependency injection.");
            _connectivityService = connectivityService;
            _localMachineCache = localMachineCache ?? throw new ArgumentNullException(nameof(localMachineCache), "Missing cache! It might not be set up in dependency injection.");
            _log = logger;
            _authClient = authClient;
            _events = new AuthenticationEvents();
        }

        public Task<bool> Login(string username, string password)
        {
            return ProcessRequest(async () =>
            {
                try
                {
                    _log.LogInformation($"Attempting to login {username}");
                    // Clears any earlier session's token and session id before authenticating, so
                    // a rejected login leaves no older credentials in the secure cache.
                    await _secureCache.InvalidateAll().ToTask().ConfigureAwait(false);

                    await _secureCache.Vacuum();

                    // The in-memory copy must go too, or GetAuthTokenInner would keep returning
                    // the old token without looking at the cache.
                    _authToken = null;
                    var token = await _authClient.Authenticate(username, password).ConfigureAwait(false);
                    // A null token means the credentials were refused: the method returns false
                    // and raises no error event, while exceptions from Authenticate go to the
                    // catch below.
                    if (token == null)
                    {
                        _log.LogInformation($"No token received for {username}");
                        return false;
                    }
                    else
                    {
                        _log.LogInformation($"Token received for {username}");
                    }

                    // Stores the token in memory and in the secure cache and raises
                    // OnTokenReceived, which therefore fires before OnLoggedIn.
                    await SetAuthToken(token).ConfigureAwait(false);

                    // Each successful login gets a fresh GUID, persisted under login_session_id
                    // and handed to OnLoggedIn subscribers.
                    var loginSessionIdentifier = Guid.NewGuid();

                    await _secureCache.InsertObject("login_session_id", loginSessionIdentifier).ToTask().ConfigureAwait(false);
                    await _secureCache.Flush().ToTask().ConfigureAwait(false);

                    _events.OnLoggedIn(loginSessionIdentifier);
                    
                    return true;
                }
                catch (Exception e)
                {
                    // Any failure, including cache errors, is logged, reported through OnError as
                    // "Login" and turned into false instead of being thrown.
                    _log.LogError(e, "");
                    _events.OnError("Login", e);
                    return false;
                }
            }, "Login");
        }

        public Task<bool> TryRefreshToken()
        {
            return ProcessRequest(async () =>
            {
                _log.LogInformation($"Enter TryRefreshToken() SemaphoreSlime is open for  {_lock.CurrentCount} threads");
                try
                {
                    //Only one thread at a time can refresh the access token
                    if (await _lock.WaitAsync(DefaultTimeout).ConfigureAwait(false))
                    {
                        // This block runs only when the semaphore was acquired; after a timeout,
                        // control skips to the final log line and returns false without touching
                        // the token.
                        try
                        {
                            // The inner reader is used because this method already holds the
                            // single permit; calling GetAuthToken here would wait on its own lock
                            // until the timeout.
                            var existingToken = await GetAuthTokenInner().ConfigureAwait(false);
                            var sAccToken = $"Attempt to refresh the access token with refresh token. AccessToken: {existingToken?.AccessToken?.MakeTokenAnonymous()}, ExpiresIn: {existingToken?.ExpiresIn}, RefreshToken: {existingToken?.RefreshToken?.MakeTokenAnonymous()}";
                            _log.LogInformation(sAccToken);

                            // Without a stored token or refresh token a refresh is impossible, so
                            // the session is treated as expired: memory state is cleared and
                            // subscribers are told.
                            if (existingToken == null)
                            {
                                _log.LogWarning("RefreshLogin: no token found.");
                                OnTokenExpired();
                                return false;
                            }

                            if (String.IsNullOrEmpty(existingToken.RefreshToken))
                            {
                                _log.LogWarning("RefreshLogin: RefreshToken is empty in AuthToken.");
                                OnTokenExpired();
                                return false;
                            }

                            _log.LogInformation("RefreshLogin: Refreshing AuthToken with refresh token : " + existingToken.RefreshToken?.MakeTokenAnonymous());
                            AuthTokenResponse refreshedToken;
                            try
                            {
                                // Only ApiException is handled here. Other exceptions pass through
                                // the finally below to the outer catch, which reports OnError and
                                // returns false without signalling expiry.
                                refreshedToken = await _authClient.Refresh(existingToken.RefreshToken).ConfigureAwait(false);
                            }
                            catch (ApiException e)
                            {
                                _log.LogWarning(e, $"Failed to refresh the access token with refresh token. AccessToken: {existingToken.AccessToken?.MakeTokenAnonymous()}, ExpiresIn: {existingToken.ExpiresIn}, RefreshToken: {existingToken.RefreshToken?.MakeTokenAnonymous()}, Exception: {e.Message}");

                                // A failed refresh ends the session only if the current access
                                // token has already expired; a still-valid token stays usable.
                                if (existingToken.IsExpired())
                                {
                                    OnTokenExpired();
                                }

                                return false;
                            }

                            _log.LogInformation($"RefreshLogin: Received new AuthToken. AccessToken: {refreshedToken?.AccessToken?.MakeTokenAnonymous()}, ExpiresIn: {refreshedToken?.ExpiresIn}, RefreshToken: {refreshedToken?.RefreshToken?.MakeTokenAnonymous()}");

                            // A null response or an empty access token is treated as an expired
                            // session rather than as an error.
                            if (refreshedToken == null)
                            {
                                _log.LogWarning("RefreshLogin: Returned token is Null!. It is probably expired.");
                                OnTokenExpired();
                                return false;
                            }

                            if (string.IsNullOrEmpty(refreshedToken.AccessToken))
                            {
                                _log.LogWarning("RefreshLogin: Returned access token is empty!. It is probably expired.");
                                OnTokenExpired();
                                return false;
                            }

                            refreshedToken.DateSet = DateTime.Now;
                            // Replaces the in-memory and persisted token and raises
                            // OnTokenReceived; OnTokenRefreshed follows once it is stored.
                            await SetAuthToken(refreshedToken).ConfigureAwait(false);

                            _events.OnTokenRefreshed(refreshedToken);
                            return true;
                        }
                        finally
                        {
                            // Releasing in finally frees the permit on every return and exception
                            // inside the locked block.
                            _lock.Release();
                            _log.LogInformation($"TryRefreshToken(), lock is released, SemaphoreSlime is open for  {_lock.CurrentCount} threads");

                        }

                    }
                }
                catch (Exception e)
                {
                    // Reached for any exception in the locked block once the permit has been
                    // released, or from the wait itself. The error is reported and the method
                    // falls through to return false.
                    _log.LogError(e, $"RefreshLogin: Exception occurred during token refresh. Message: {e.Message}");
                    _events.OnError("RefreshLogin", e);
                }
                _log.LogInformation($"Returning form end of TryRefreshToken() SemaphoreSlime is open for  {_lock.CurrentCount} threads");
                return false;
            }, "TryRefreshToken");
        }

        /// <summary>
        /// Takes the same permit as TryRefreshToken, so it never reads halfway through a token
        /// swap. It returns null both when no token exists and when the wait times out.
        /// </summary>
        public Task<AuthTokenResponse> GetAuthToken()
        {
            return ProcessRequest(async () =>
            {
                _log.LogInformation($"Enter GetAuthToken() SemaphoreSlime is open for  {_lock.CurrentCount} threads");

                if (await _lock.WaitAsync(DefaultTimeout).ConfigureAwait(false))
                {
                    try
                    {
                        return await GetAuthTokenInner().ConfigureAwait(false);
                    }
                    finally
                    {
                        _lock.Release();
                        _log.LogInformation($"GetAuthToken(), lock is released, SemaphoreSlime is open for  {_lock.CurrentCount} threads");
                    }
                }
                _log.LogInformation($"return  GetAuthToken() SemaphoreSlime is open for  {_lock.CurrentCount} threads");
                return null;
            }, "GetAuthToken");
        }

        /// <summary>
        /// True whenever any token is cached; the token's expiry is not checked here.
        /// </summary>
        public Task<bool> IsAuthenticated()
        {
            return ProcessRequest(async () =>
            {
                var existingToken = await GetAuthToken().ConfigureAwait(false);
                return existingToken != null;
            }, "IsAuthenticated");
        }

        /// <summary>
        /// Only raises OnLoggingOut; clearing tokens or caches is left to subscribers or to
        /// DeleteApiToken.
        /// </summary>
        public Task Logout()
        {
            return ProcessRequest(() =>
            {
                _events.OnLoggingOut();
                return Task.CompletedTask;
            }, "Logout");
        }

        /// <summary>
        /// Static, so it is shared by every instance. GetCurrentUser sets it, and DeleteApiToken
        /// and OnTokenExpired clear it.
        /// </summary>
        public static User CurrentUser { get; private set; } = null;

        public Task<User> GetCurrentUser()
        {
            return ProcessRequest(async () =>
            {
                // Once built, the user is returned as is until it is cleared; a token refresh does
                // not rebuild it.
                if (CurrentUser != null)
                {
                    return CurrentUser;
                }

                // Reads the token without taking the semaphore.
                var authResponse = await GetAuthTokenInner().ConfigureAwait(false);
                if (authResponse == null)
                {
                    return null;
                }
                var tokenHandler = new JwtSecurityTokenHandler();
                // ReadJwtToken only parses the token and does not validate its signature; it
                // throws if the string is not a well-formed JWT.
                var principal = tokenHandler.ReadJwtToken(authResponse.AccessToken);
                // Removes "user-" wherever it appears in the subject. For example, "user-"
                // followed by a GUID yields the GUID, while a bare "user-" yields an empty string
                // and throws below.
                var idPart = principal.Subject.Replace("user-", string.Empty);
                if (string.IsNullOrEmpty(idPart))
                {
                    throw new InvalidOperationException("access_token contains an invalid subject claim: " + principal.Subject);
                }

                if (!Guid.TryParse(idPart, out var userId))
                {
                    throw new InvalidOperationException("access_token contains an invalid subject claim: " + principal.Subject);
                }

                // Null when the token carries no "name" claim.
                var name = principal.Claims.FirstOrDefault(x => x.Type == "name")?.Value;

                // The identity names "name" and "role" as its name and role claim types, so
                // Identity.Name and IsInRole read those claims.
                CurrentUser = new User
                {
                    UserId = userId,
                    Name = name,
                    Principal = new System.Security.Claims.ClaimsPrincipal(
                        new System.Security.Claims.ClaimsIdentity(principal.Claims, "AssistanceOnline OAuth", "name", "role")),
                    SecurityToken = principal,
                    HasRoles = principal.Claims.Any(x => x.Type == "role")
                };
                return CurrentUser;
            }, "GetCurrentUser");
        }

        public Task<bool> AddOrUpdateFireBaseToken(string token)
        {
            return ProcessRequest(async () =>
            {
                _log.LogInformation("AddOrUpdateFireBaseToken() token: " + token?.MakeTokenAnonymous());

                // When offline the method returns false without calling the server; success means
                // the server echoed back a non-empty token.
                if (!_connectivityService.IsConnected)
                {
                    return false;
                }

                var response = await _authClient.PostRegisterFbToken(token).ConfigureAwait(false);

                if (response == null || string.IsNullOrEmpty(response.Token))
                {
                    return false;
                }

                return true;
            }, "AddOrUpdateFireBaseToken");
        }

        public Task<bool> DeleteFireBaseToken(string token)
        {
            return ProcessRequest(async () =>
            { 
                _log.LogInformation("DeleteFireBaseToken() token: " + token?.MakeTokenAnonymous());

                if (!_connectivityService.IsConnected)
                {
                    return false;
                }

                var result = await _authClient.DeleteFbToken( token ).ConfigureAwait(false);

                // Runs whatever the server returned, so the local session is cleared even when
                // deletion is reported as failed; it is skipped only if DeleteFbToken throws.
                await DeleteApiToken().ConfigureAwait(false);

                if (result == null || string.IsNullOrEmpty(result.Token))
                {
                    return false;
                }

                return true;
            }, "DeleteFireBaseToken");
        }

        /// <summary>
        /// Drops the in-memory token and user and empties both caches, including the stored token
        /// and login_session_id; it raises no events.
        /// </summary>
        public Task DeleteApiToken()
        {
            return ProcessRequest(async () =>
            {
                _authToken = null;
                CurrentUser = null;

                await _secureCache.InvalidateAll().ToTask().ConfigureAwait(false);
                await _localMachineCache.InvalidateAll().ToTask().ConfigureAwait(false);

            }, "DeleteApiToken");
        }

        /// <summary>
        /// Only the events object is disposed; the semaphore is left as is.
        /// </summary>
        public void Dispose()
        {
            _events?.Dispose();
        }

        private readonly IAuthenticationClient _authClient;
        private readonly AuthenticationEvents _events;
        private readonly IBlobCache _localMachineCache;
        private readonly ILogger<AuthenticationService> _log;
        private readonly ISecureBlobCache _secureCache;

        /// <summary>
        /// One permit, so token reads and refreshes that go through it are fully serialized.
        /// </summary>
        private readonly SemaphoreSlim _lock = new SemaphoreSlim(1, 1);
        private readonly IConnectivityService _connectivityService;

        /// <summary>
        /// Null means "not loaded", which makes GetAuthTokenInner read from the secure cache again
        /// on its next call.
        /// </summary>
        private AuthTokenResponse _authToken;

        /// <summary>
        /// Loads the token lazily from the secure cache and keeps it in memory. Callers that need
        /// consistency with refreshes must hold _lock first.
        /// </summary>
        private async Task<AuthTokenResponse> GetAuthTokenInner()
        {
            if (_authToken != null)
            {
                return _authToken;
            }

            try
            {
                return _authToken = await _secureCache.GetObject<AuthTokenResponse>("jwt_authentication_token").ToTask().ConfigureAwait(false);
            }
            catch (KeyNotFoundException)
            {
                return null;
            }
            catch (JsonException e)
            {
                try
                {
                    await _secureCache.InvalidateObject<AuthTokenResponse>("jwt_authentication_token").ToTask().ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    _log.LogCritical(ex, "Failed to invalidate jwt_authentication_token");
                }

                return null;
            }
        }

        /// <summary>
        /// Stamps DateSet with local time, then updates memory, persists and flushes, and only then
        /// raises OnTokenReceived, so subscribers see a token that is already stored.
        /// </summary>
        private async Task SetAuthToken(AuthTokenResponse r)
        {
            r.DateSet = DateTime.Now;
            _authToken = r;
            await _secureCache.InsertObject("jwt_authentication_token", r).ToTask().ConfigureAwait(false);
            await _secureCache.Flush().ToTask().ConfigureAwait(false);

            _events.OnTokenReceived(r);
        }

        /// <summary>
        /// Clears only the in-memory state; the persisted token stays in the secure cache, so a
        /// later GetAuthTokenInner reloads it from there.
        /// </summary>
        private void OnTokenExpired()
        {
            _authToken = null;
            CurrentUser = null;
            _events.OnTokenExpired();
        }
    }
}
