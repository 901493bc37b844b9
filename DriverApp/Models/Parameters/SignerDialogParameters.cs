/*
 * Signer details for an order and activity: name, email, signature as a string and an optional
 * signing time. Despite the ReactiveObject base, these auto-properties raise no change
 * notifications.
 */
using System;

using ReactiveUI;

namespace DriverApp.Models.Parameters
{
    public class SignerDialogParameters : ReactiveObject
    {
        public Guid ActivityId { get; set; }

        public string EmailSigner { get; set; }

        public string NameSigner { get; set; }

        public Guid OrderId { get; set; }

        public string SignatureSigner { get; set; }

        public DateTimeOffset? SignedAt { get; set; }
    }
}
