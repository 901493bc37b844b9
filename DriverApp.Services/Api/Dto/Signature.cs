/*
 * Converts between the API Signature and the domain Signature, copying name, email, signed time
 * and autograph string in either direction.
 */
using System;

namespace DriverApp.Services.Api.Dto
{
    public class Signature
    {
        public static Signature FromSignature(DriverApp.Domain.Signature signature)
        {
            return SignatureExtensions.FromSignature(signature);
        }

        public string Autograph { get; set; }

        public string Email { get; set; }

        public string Name { get; set; }

        public DateTimeOffset? SignedAt { get; set; }
    }

    public static class SignatureExtensions
    {
        /// <summary>
        /// Every field is read with ?., so calling this on a null Signature yields a domain
        /// Signature whose four fields are all null.
        /// </summary>
        public static DriverApp.Domain.Signature AsSignature(this Signature signature)
        {
            return new DriverApp.Domain.Signature
            {
                Name = signature?.Name,
                Email = signature?.Email,
                SignedAt = signature?.SignedAt,
                Autograph = signature?.Autograph
            };
        }

        /// <summary>
        /// Has no null checks, so a null input throws NullReferenceException.
        /// </summary>
        public static Signature FromSignature(DriverApp.Domain.Signature signature)
        {
            return new Signature
            {
                Email = signature.Email,
                Name = signature.Name,
                SignedAt = signature.SignedAt,
                Autograph = signature.Autograph
            };
        }
    }

}
