/*
 * Sends the driver's authentication and device-registration requests through the shared
 * ApiClientBase helpers. Authenticate and Refresh both post form-encoded bodies to the same token
 * endpoint and differ only in the grant_type and credential fields; each returns the deserialized
 * AuthTokenResponse. Logout completes at once without contacting the server. The push-token
 * methods register a token as a multipart form field and remove it by placing it in the request
 * path.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using DriverApp.Services.Api.Dto;
using DriverApp.Services.ErrorTracking;

namespace DriverApp.Services.Api
{
    internal class AuthenticationClient : ApiClientBase, IAuthenticationClient
    {
        public AuthenticationClient(ApiClientOptions options, IDriverAppTelemetryClient telemetryClient)
            : base(options, telemetryClient)
        {
        }

        public async Task<AuthTokenResponse> Authenticate(string username, string password)
        {
            const string path = "/auth/connect/token";

            // This is the OAuth password grant: the user's credentials travel as form fields
            // alongside the fixed client fields. The scope list includes offline_access, the scope
            // under which a token endpoint issues the refresh token that Refresh uses later.
            var content = new FormUrlEncodedContent(new Dictionary<string, string> 
            { 
                { "username", username },
                { "password", password }, 
                { "grant_type", "password" },
                { "client_id", "YOUR_CLIENT_ID" },
                { "scope", "openid profile api offline_access" },
                { "client_secret", "YOUR_CLIENT_SECRET" }
            });

            var response = await PostAsync<FormUrlEncodedContent, AuthTokenResponse>(path, content).ConfigureAwait(false);
            return response;
        }

        public async Task<AuthTokenResponse> Refresh(string refreshToken)
        {
            const string path = "/auth/connect/token";

            // This uses the same endpoint and client fields as Authenticate, but the refresh_token
            // grant replaces username and password with the previously issued refresh token.
            var content = new FormUrlEncodedContent(new Dictionary<string, string>
            {
                { "grant_type", "refresh_token" },
                { "client_id", "YOUR_CLIENT_ID" },
                { "refresh_token", refreshToken },
                { "scope", "openid profile api offline_access" },
                { "client_secret", "YOUR_CLIENT_SECRET" }
            });

            var response = await PostAsync<FormUrlEncodedContent, AuthTokenResponse>(path, content).ConfigureAwait(false);
            return response;
        }

        public Task Logout()
        {
            // Returns an already completed task, so awaiting Logout never performs I/O.
            return Task.FromResult(0);
        }

        public async Task<DeviceRegistration> PostRegisterFbToken(string token)
        {
            const string path = "api/driver/register";

            using (var content = new MultipartFormDataContent { { new StringContent(token), "token" } })
            {
                var response = await PostAsync<MultipartFormDataContent, DeviceRegistration>(path, content).ConfigureAwait(false);
                return response;
            }
        }

        public async Task<DeviceRegistration> DeleteFbToken(string token)
        {
            var path = $"api/driver/register/{token}";
            // No body is needed, so Unit.Default fills the payload argument that the DeleteAsync
            // type parameters call for.
            var response = await DeleteAsync<System.Reactive.Unit, DeviceRegistration>(path, System.Reactive.Unit.Default).ConfigureAwait(false);
            return response;
        }
    }
}
