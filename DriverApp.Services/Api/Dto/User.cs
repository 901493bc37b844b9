/*
 * User record holding an id, a name, a HasRoles flag, a claims principal and a parsed JWT security
 * token.
 */
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;

namespace DriverApp.Services.Api.Dto
{
    public class User
    {
        public Guid UserId { get; set; }

        public string Name { get; set; }

        public ClaimsPrincipal Principal { get; set; }

        public JwtSecurityToken SecurityToken { get; set; }

        public bool HasRoles { get; set; }
    }
}
