/*
 * Reports every response outside 200–299 to ErrorTracker and still passes the response back
 * unchanged. The HttpRequestException is built only as a report and is never thrown.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using DriverApp.Services.ErrorTracking;

namespace DriverApp.Services.Http
{
    public class ExpectedStatusCodeHandler : DelegatingHandler
    {
        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var response = await base.SendAsync(request, cancellationToken).ConfigureAwait(false);
            if (!response.IsSuccessStatusCode)
            {
                // A 404 on GET /api/orders is recorded as "GET /api/orders returned 404 NotFound"
                // with statusCode "404".
                ErrorTracker.TrackError(new HttpRequestException($"{request.Method} {request.RequestUri?.AbsolutePath} returned {(int)response.StatusCode} {response.StatusCode}"), new Dictionary<string, string>
                {
                    { "statusCode", ((int)response.StatusCode).ToString() }
                });
            }

            return response;
        }
    }
}
