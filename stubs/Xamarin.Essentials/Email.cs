// Stand-in for Xamarin.Essentials' Email: composed messages are recorded.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Email
    {
        public static List<EmailMessage> Composed { get; } = new List<EmailMessage>();

        /// <summary>
        /// Essentials opens the platform's mail composer; this stub only records the message.
        /// </summary>
        public static Task ComposeAsync(EmailMessage message)
        {
            if (message == null)
            {
                throw new ArgumentNullException(nameof(message));
            }

            lock (Composed)
            {
                Composed.Add(message);
            }

            return Task.CompletedTask;
        }
    }

    public class EmailMessage
    {
        public List<string> To { get; set; } = new List<string>();
    }
}
