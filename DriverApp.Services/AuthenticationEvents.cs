/*
 * Works as an in-process hub for authentication events: callers report what happened through the
 * On* methods, and subscribers receive it from the matching observable property. Each On* method
 * pushes its argument into one Subject, which passes it on at once, on the caller's thread, to the
 * observers subscribed at that moment. Nothing is buffered or replayed, so an observer that
 * subscribes later misses earlier events.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DriverApp.Services.Api.Dto;

namespace DriverApp.Services
{
        public class AuthenticationEvents : IAuthenticationEvents, IDisposable
        {
            /// <summary>
            /// The tuple element is named Exception here and Error on the public property; tuple
            /// names do not affect conversion, so the subject is returned as is.
            /// </summary>
            private readonly Subject<(string Source, Exception Exception)> _error = new Subject<(string, Exception)>();
            private readonly Subject<Guid> _loggedIn = new Subject<Guid>();
            private readonly Subject<Unit> _onLoggingOut = new Subject<Unit>();
            private readonly Subject<Unit> _tokenExpired = new Subject<Unit>();
            private readonly Subject<AuthTokenResponse> _tokenReceived = new Subject<AuthTokenResponse>();
            private readonly Subject<AuthTokenResponse> _tokenRefreshed = new Subject<AuthTokenResponse>();

            /// <summary>
            /// Exposing the subjects as IObservable lets consumers subscribe without seeing OnNext.
            /// </summary>
            public IObservable<(string Source, Exception Error)> Error => _error;
            public IObservable<Guid> LoggedIn => _loggedIn;
            public IObservable<Unit> LoggingOut => _onLoggingOut;
            public IObservable<Unit> TokenExpired => _tokenExpired;
            public IObservable<AuthTokenResponse> TokenReceived => _tokenReceived;
            public IObservable<AuthTokenResponse> TokenRefreshed => _tokenRefreshed;

            /// <summary>
            /// Rx subjects stop their observers on Dispose without sending OnCompleted, so
            /// subscribers are not told the stream ended. Any later On* call throws
            /// ObjectDisposedException.
            /// </summary>
            public void Dispose()
            {
                _loggedIn?.Dispose();
                _onLoggingOut?.Dispose();
                _tokenRefreshed?.Dispose();
                _tokenReceived?.Dispose();
                _error?.Dispose();
                _tokenExpired?.Dispose();
            }

            public void OnError(string source, Exception exception)
            {
                _error.OnNext((source, exception));
            }

            public void OnTokenRefreshed(AuthTokenResponse tokenResponse)
            {
                _tokenRefreshed.OnNext(tokenResponse);
            }

            public void OnTokenReceived(AuthTokenResponse authTokenResponse)
            {
                _tokenReceived.OnNext(authTokenResponse);
            }

            public void OnLoggedIn(Guid sessionId)
            {
                _loggedIn.OnNext(sessionId);
            }

            public void OnLoggingOut()
            {
                // Unit.Default marks an event that carries no data; only the fact that it happened
                // matters.
                _onLoggingOut.OnNext(Unit.Default);
            }

            public void OnTokenExpired()
            {
                _tokenExpired.OnNext(Unit.Default);
            }
        }
}
