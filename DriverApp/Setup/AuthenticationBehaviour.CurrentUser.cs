/*
 * Wraps the current-user lookup as an observable that starts the lookup on each subscription and
 * never faults: any exception is reported to error tracking, logged, and replaced by a single null
 * user.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using DriverApp.Services.Api.Dto;
using DriverApp.Services.ErrorTracking;
using Microsoft.Extensions.Logging;

namespace DriverApp.Setup
{
    public partial class AuthenticationBehaviour
    {
        private IObservable<User> ObserveCurrentUser(Unit _)
        {
            return Observable
                .FromAsync(() => _authService.GetCurrentUser())
                .Catch<User, Exception>(e =>
                {
                    ErrorTracker.TrackError(e);
                    _logger.LogError(e, "Failed to read the current user.");
                    return Observable.Return<User>(null);
                });
        }
    }
}
