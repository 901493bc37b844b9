/*
 * Contract for the login session. Events exposes Rx observables for errors, login, logout, expiry,
 * and token receipt or refresh, while the methods log in, refresh, log out and manage device
 * tokens.
 */
using DriverApp.Services.Api.Dto;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Refit;
using System;
using System.Net.Http;
using System.Reactive;
using System.Threading.Tasks;
using DriverApp.Services;
using DriverApp.Domain;
using Akavache;
using DriverApp.Services.Api;

namespace DriverApp.Services
{
    public interface IAuthenticationEvents
    {
        /// <summary>
        /// Each error comes tagged with a source string.
        /// </summary>
        IObservable<(string Source, Exception Error)> Error { get; }
        IObservable<Guid> LoggedIn { get; }
        /// <summary>
        /// LoggingOut and TokenExpired carry Unit, a signal with no payload.
        /// </summary>
        IObservable<Unit> LoggingOut { get; }
        IObservable<Unit> TokenExpired { get; }
        IObservable<AuthTokenResponse> TokenReceived { get; }
        IObservable<AuthTokenResponse> TokenRefreshed { get; }
    }

    public interface IAuthenticationService
    {
        IAuthenticationEvents Events { get; }
        Task<bool> Login(string username, string password);

        Task<bool> TryRefreshToken();

        Task Logout();

        Task<bool> IsAuthenticated();

        Task<bool> AddOrUpdateFireBaseToken(string token);

        Task<bool> DeleteFireBaseToken(string token);

        Task<AuthTokenResponse> GetAuthToken();

        Task<User> GetCurrentUser();

        Task DeleteApiToken();
    }

}
