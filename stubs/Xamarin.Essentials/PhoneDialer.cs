// Stand-in for Xamarin.Essentials' PhoneDialer: dialled numbers are recorded; a test can take the dialler away with IsSupported.
using System;
using System.Collections.Generic;

namespace Xamarin.Essentials
{
    public static class PhoneDialer
    {
        public static bool IsSupported { get; set; } = true;

        public static List<string> Dialed { get; } = new List<string>();

        public static void Open(string number)
        {
            if (string.IsNullOrWhiteSpace(number))
            {
                throw new ArgumentNullException(nameof(number));
            }

            if (!IsSupported)
            {
                throw new FeatureNotSupportedException("This device cannot place phone calls.");
            }

            lock (Dialed)
            {
                Dialed.Add(number);
            }
        }
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
        public FeatureNotSupportedException(string message)
            : base(message)
        {
        }
    }
}
