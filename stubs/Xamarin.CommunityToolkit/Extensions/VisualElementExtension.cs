// Stand-in for Xamarin.CommunityToolkit's toast extensions: every toast shown is recorded in DisplayedToasts.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.UI.Views.Options;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Extensions
{
    public static class VisualElementExtension
    {
        public static List<ToastOptions> DisplayedToasts { get; } = new List<ToastOptions>();

        public static Task DisplayToastAsync(this VisualElement visualElement, string message, int durationMilliseconds = 3000)
        {
            return visualElement.DisplayToastAsync(new ToastOptions
            {
                MessageOptions = new MessageOptions { Message = message },
                Duration = TimeSpan.FromMilliseconds(durationMilliseconds)
            });
        }

        public static Task DisplayToastAsync(this VisualElement visualElement, ToastOptions toastOptions)
        {
            if (visualElement == null)
            {
                throw new ArgumentNullException(nameof(visualElement));
            }

            lock (DisplayedToasts)
            {
                DisplayedToasts.Add(toastOptions ?? throw new ArgumentNullException(nameof(toastOptions)));
            }

            // Unlike the toolkit, no toast is shown; the options are only recorded, and the task
            // completes at once.
            return Task.CompletedTask;
        }
    }
}
