/*
 * Checks how the authentication service turns a login's access token into the current user. Each
 * test hands the service a TokenClient that answers every authentication with one token built by
 * Token, so the token's claims alone decide the outcome.
 */
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Threading.Tasks;
using DriverApp.Services;
using DriverApp.Services.Api;
using DriverApp.Services.Api.Dto;
using Xunit;

namespace DriverApp.Tests
{
    public class AuthenticationServiceTests
    {
        [Fact]
        public async Task TheUserAndRolesAreReadFromTheAccessTokenOfALogin()
        {
            // The subject is "user-" followed by this id, and the test expects the service to
            // return exactly this id.
            var userId = Guid.NewGuid();
            var service = Services.CreateAuthenticationService(new TokenClient(Token("user-" + userId, "Jan Driver", "DriverAppUser", "DriverAppNightModeDispatcher")));
            // Deleting first keeps a token stored by an earlier test out of the result.
            await service.DeleteApiToken();

            Assert.True(await service.Login("jan", "secret"));
            var user = await service.GetCurrentUser();

            Assert.Equal(userId, user.UserId);
            Assert.Equal("Jan Driver", user.Name);
            Assert.True(user.HasRoles);
            // Roles come from the role claims Token adds, one for each name passed in; a role that
            // was not passed, such as Admin, must be absent.
            Assert.True(user.Principal.IsInRole("DriverAppNightModeDispatcher"));
            Assert.False(user.Principal.IsInRole("Admin"));
        }

        [Fact]
        public async Task ASubjectThatIsNoUserIdIsRefused()
        {
            var service = Services.CreateAuthenticationService(new TokenClient(Token("someone", "X")));
            await service.DeleteApiToken();

            // Login itself succeeds; a subject that is not a user id is refused only when the
            // current user is read.
            Assert.True(await service.Login("x", "y"));
            await Assert.ThrowsAsync<InvalidOperationException>(() => service.GetCurrentUser());
        }

        internal static string Token(string subject, string name, params string[] roles)
        {
            // Besides subject and name, every token carries a tenant claim of 1.
            var identity = new ClaimsIdentity(new[] { new Claim("sub", subject), new Claim("name", name), new Claim("tenantId", "1") });
            foreach (var role in roles)
            {
                identity.AddClaim(new Claim("role", role));
            }

            // The token expires an hour after it is made.
            return new JwtSecurityTokenHandler().WriteToken(new JwtSecurityToken(claims: identity.Claims, expires: DateTime.UtcNow.AddHours(1)));
        }

        internal class TokenClient : IAuthenticationClient
        {
            private readonly string _accessToken;

            public TokenClient(string accessToken) => _accessToken = accessToken;

            public Task<AuthTokenResponse> Authenticate(string username, string password)
                => Task.FromResult(_accessToken == null ? null : new AuthTokenResponse { AccessToken = _accessToken, RefreshToken = "r", ExpiresIn = 3600 });

            /// <summary>
            /// A refresh returns the same token again, just as a new authentication would.
            /// </summary>
            public Task<AuthTokenResponse> Refresh(string refreshToken) => Authenticate(null, null);

            public Task Logout() => Task.CompletedTask;

            /// <summary>
            /// Device registration and removal both return the token they were given.
            /// </summary>
            public Task<DeviceRegistration> PostRegisterFbToken(string token) => Task.FromResult(new DeviceRegistration { Token = token });

            public Task<DeviceRegistration> DeleteFbToken(string token) => Task.FromResult(new DeviceRegistration { Token = token });
        }
    }
}
