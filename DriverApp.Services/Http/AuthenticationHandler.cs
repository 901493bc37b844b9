/*
 * Adds a bearer token to outgoing requests. On a 401, it asks the authentication service to
 * refresh the token and resends once with the new one. Requests to /auth/ paths, matched
 * case-insensitively, and requests made while no token exists go out without a header.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;

namespace DriverApp.Services.Http
{
    public class AuthenticationHandler : DelegatingHandler
    {
        private readonly IServiceProvider _serviceProvider;

        public AuthenticationHandler(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            if (request.RequestUri.AbsolutePath.StartsWith("/auth/", StringComparison.OrdinalIgnoreCase))
            {
                return await base.SendAsync(request, cancellationToken).ConfigureAwait(false);
            }

            // The service is looked up per request rather than injected, and only after the /auth/
            // check.
            var authService = _serviceProvider.GetRequiredService<IAuthenticationService>();
            var token = await authService.GetAuthToken().ConfigureAwait(false);
            if (token == null)
            {
                return await base.SendAsync(request, cancellationToken).ConfigureAwait(false);
            }

            // Buffered before the first send so that the retry can carry the same body bytes, even
            // if sending consumed the original content.
            var content = request.Content == null ? null : await request.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token.AccessToken);
            var response = await base.SendAsync(request, cancellationToken).ConfigureAwait(false);
            // A non-401 response, or a 401 whose refresh fails, is returned unchanged; a second
            // 401 after the retry is also returned as is.
            if (response.StatusCode != HttpStatusCode.Unauthorized || !await authService.TryRefreshToken().ConfigureAwait(false))
            {
                return response;
            }

            response.Dispose();
            token = await authService.GetAuthToken().ConfigureAwait(false);
            var retry = new HttpRequestMessage(request.Method, request.RequestUri);
            foreach (var header in request.Headers)
            {
                // TryAddWithoutValidation copies the values verbatim; the old Authorization header
                // copied here is overwritten below.
                retry.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }

            if (content != null)
            {
                retry.Content = new ByteArrayContent(content);
                foreach (var header in request.Content.Headers)
                {
                    retry.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }

            retry.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token.AccessToken);
            return await base.SendAsync(retry, cancellationToken).ConfigureAwait(false);
        }
    }
}
