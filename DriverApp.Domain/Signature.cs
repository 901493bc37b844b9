/*
 * Holds a signature's autograph data, the signer's name and email, and an optional signing time
 * with offset.
 */
using System;

namespace DriverApp.Domain
{
    public class Signature
    {
        public string Autograph { get; set; }
        public string Email { get; set; }
        public string Name { get; set; }
        public DateTimeOffset? SignedAt { get; set; }
    }
}
