/*
 * Auth token response mapped by its JSON field names. Also holds a device registration body and a
 * helper that masks a token.
 */
using System;
using Newtonsoft.Json;

namespace DriverApp.Services.Api.Dto
{
    public class AuthTokenResponse
    {
        [JsonProperty("access_token")]
        public string AccessToken { get; set; }

        [JsonProperty("refresh_token")]
        public string RefreshToken { get; set; }

        [JsonProperty("expires_in")]
        public int ExpiresIn { get; set; }

        [JsonProperty("token_type")]
        public string TokenType { get; set; }

        public DateTime DateSet { get; set; }

        /// <summary>
        /// Expired once DateSet plus ExpiresIn seconds is at or before local now. For example, set
        /// at 10:00:00 with 3600, it is expired from 11:00:00.
        /// </summary>
        public bool IsExpired()
        {
            return DateSet.AddSeconds(ExpiresIn) <= DateTime.Now;
        }
    }

    public class DeviceRegistration
    {
        public string Token { get; set; }
    }

    public static class TokenExtensions
    {
        public static string MakeTokenAnonymous(this string token)
        {
            // A token of 8 characters or fewer becomes all asterisks. A longer one keeps its first
            // and last four characters around an ellipsis, so "abcdefghij" becomes "abcd…ghij". A
            // null token throws.
            return token.Length <= 8 ? new string('*', token.Length) : token.Substring(0, 4) + "…" + token.Substring(token.Length - 4);
        }
    }
}
