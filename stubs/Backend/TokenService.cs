// Stand-in for the company's OAuth server: HS256 access tokens with a key made at start, and remembered refresh tokens.
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Security.Claims;
using System.Security.Cryptography;
using Microsoft.IdentityModel.Tokens;

namespace Backend
{
    public class TokenService
    {
        private readonly SymmetricSecurityKey _key = new SymmetricSecurityKey(RandomNumberGenerator.GetBytes(32));
        private readonly JwtSecurityTokenHandler _handler = new JwtSecurityTokenHandler { MapInboundClaims = false };
        private readonly Dictionary<string, (Guid UserId, DateTime ExpiresAt)> _refreshTokens = new Dictionary<string, (Guid, DateTime)>();
        private readonly BackendOptions _options;

        public TokenService(BackendOptions options)
        {
            _options = options;
        }

        public Dictionary<string, object> Issue(BackendUser user, string scope)
        {
            var now = DateTime.UtcNow;
            var claims = new List<Claim>
            {
                new Claim("sub", "user-" + user.Id),
                new Claim("name", user.Name ?? user.Username),
                new Claim("tenantId", user.TenantId ?? string.Empty)
            };
            claims.AddRange(user.Roles.Select(role => new Claim("role", role)));
            var token = new JwtSecurityToken(
                claims: claims,
                notBefore: now,
                expires: now.AddSeconds(_options.TokenLifetime),
                signingCredentials: new SigningCredentials(_key, SecurityAlgorithms.HmacSha256));

            var refreshToken = Base64UrlEncoder.Encode(RandomNumberGenerator.GetBytes(32));
            lock (_refreshTokens)
            {
                _refreshTokens[refreshToken] = (user.Id, now.AddSeconds(_options.RefreshLifetime));
            }

            return new Dictionary<string, object>
            {
                ["access_token"] = _handler.WriteToken(token),
                ["refresh_token"] = refreshToken,
                ["expires_in"] = _options.TokenLifetime,
                ["token_type"] = "Bearer",
                ["scope"] = scope
            };
        }

        public Guid? Redeem(string refreshToken)
        {
            lock (_refreshTokens)
            {
                if (refreshToken == null || !_refreshTokens.Remove(refreshToken, out var grant) || grant.ExpiresAt <= DateTime.UtcNow)
                {
                    return null;
                }

                return grant.UserId;
            }
        }

        public Guid? Validate(string accessToken)
        {
            var parameters = new TokenValidationParameters
            {
                ValidateIssuer = false,
                ValidateAudience = false,
                RequireExpirationTime = true,
                ValidateLifetime = true,
                ClockSkew = TimeSpan.Zero,
                IssuerSigningKey = _key
            };

            try
            {
                var subject = _handler.ValidateToken(accessToken, parameters, out _).FindFirst("sub")?.Value;
                return Guid.TryParse(subject?.Replace("user-", string.Empty), out var userId) ? userId : null;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
