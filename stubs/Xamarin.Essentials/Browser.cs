// Stand-in for Xamarin.Essentials' Browser: opened pages are recorded.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum BrowserLaunchMode
    {
        SystemPreferred,
        External
    }

    public static class Browser
    {
        public static List<string> Opened { get; } = new List<string>();

        /// <summary>
        /// Unlike Essentials, which opens the page in a browser, this stub only records the
        /// address.
        /// </summary>
        public static Task OpenAsync(Uri uri, BrowserLaunchMode launchMode)
        {
            if (uri == null)
            {
                throw new ArgumentNullException(nameof(uri));
            }

            lock (Opened)
            {
                Opened.Add(uri.OriginalString);
            }

            return Task.CompletedTask;
        }
    }
}
