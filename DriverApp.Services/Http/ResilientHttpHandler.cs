/*
 * Retries GET requests, up to three sends in total with 500 ms between tries, when the send throws
 * HttpRequestException or the status is 408, 502, 503 or 504; other methods are sent once.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace DriverApp.Services.Http
{
    public class ResilientHttpHandler : DelegatingHandler
    {
        private const int MaxAttempts = 3;
        private static readonly TimeSpan RetryDelay = TimeSpan.FromMilliseconds(500);

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            if (request.Method != HttpMethod.Get)
            {
                return await base.SendAsync(request, cancellationToken).ConfigureAwait(false);
            }

            for (var attempt = 1; ; attempt++)
            {
                try
                {
                    var response = await base.SendAsync(request, cancellationToken).ConfigureAwait(false);
                    // On the third attempt the response is returned whatever its status; for
                    // example 503, 503, 503 returns the last 503 after two delays totalling one
                    // second.
                    if (attempt == MaxAttempts || !IsTransient(response.StatusCode))
                    {
                        return response;
                    }

                    response.Dispose();
                }
                catch (HttpRequestException) when (attempt < MaxAttempts)
                {
                }

                // On the third attempt the exception filter fails, so a third HttpRequestException
                // propagates; cancellation during the delay throws instead of retrying.
                await Task.Delay(RetryDelay, cancellationToken).ConfigureAwait(false);
            }
        }

        private static bool IsTransient(HttpStatusCode statusCode)
        {
            return statusCode == HttpStatusCode.RequestTimeout
                   || statusCode == HttpStatusCode.BadGateway
                   || statusCode == HttpStatusCode.ServiceUnavailable
                   || statusCode == HttpStatusCode.GatewayTimeout;
        }
    }
}
