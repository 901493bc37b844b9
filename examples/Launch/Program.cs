// Does Android's part of starting the app and no more: creates MainActivity as Android would (with an optional
// notification intent), runs its lifecycle so that App.OnStart runs, and prints the page that the app then shows.
// Usage: Launch [open-planning | open-night-planning | open-details <activityId> <orderId> <activityType> | open-im-details <activityId>]
using System;
using System.Threading.Tasks;
using Android.Content;
using DriverApp.Droid;
using DriverApp.Droid.Helpers;
using DriverApp.Models.Notification;
using Xamarin.Forms;
using Application = Android.App.Application;

namespace Launch
{
    public static class Program
    {
        /// <summary>
        /// Returns 0 even when the 30-second wait times out, in which case the printed page is
        /// whatever was shown when time ran out.
        /// </summary>
        public static async Task<int> Main(string[] args)
        {
            // With no argument or an unrecognised first argument, ToAction gives null and the
            // helper receives a null action.
            var activity = new MainActivity { Intent = IntentHelper.TryCreateIntentForAction(Application.Context, ToAction(args)) };
            activity.PerformCreate(null);
            activity.PerformStart();
            activity.PerformResume();

            var page = await WaitForShownPage(TimeSpan.FromSeconds(30));
            Console.WriteLine($"Shown page: {page.GetType().Name} \"{page.Title}\"");
            return 0;
        }

        private static INotificationAction ToAction(string[] args)
        {
            switch (args.Length > 0 ? args[0] : null)
            {
                case "open-planning":
                    return new OpenPlanning();
                case "open-night-planning":
                    return new OpenNightModePlanning();
                case "open-details":
                    // Expects three more arguments after the action name. A missing argument
                    // throws IndexOutOfRangeException, and an id that is not a GUID throws
                    // FormatException from Guid.Parse.
                    return new OpenDetails(Guid.Parse(args[1]), Guid.Parse(args[2]), args[3]);
                case "open-im-details":
                    return new OpenImDetails(Guid.Parse(args[1]));
                default:
                    return null;
            }
        }

        /// <summary>
        /// Follows container pages down to the leaf that is actually on screen: a navigation page's
        /// current page, a flyout's detail, or a tabbed page's selected tab. A tabbed page with no
        /// selected tab is returned itself, and a null child falls to the default case and comes
        /// back as null.
        /// </summary>
        public static Page ShownPage(Page page)
        {
            switch (page)
            {
                case NavigationPage navigationPage:
                    return ShownPage(navigationPage.CurrentPage);
                case FlyoutPage flyoutPage:
                    return ShownPage(flyoutPage.Detail);
                case TabbedPage tabbedPage when tabbedPage.CurrentPage != null:
                    return ShownPage(tabbedPage.CurrentPage);
                default:
                    return page;
            }
        }

        private static async Task<Page> WaitForShownPage(TimeSpan timeout)
        {
            var started = DateTime.UtcNow;
            Page page;
            // Polls every 50 ms while the shown leaf's type is exactly ContentPage; a page of any
            // derived type ends the wait at once. Once the timeout has passed, the last page found
            // is returned even if it is still a plain ContentPage.
            while ((page = ShownPage(Xamarin.Forms.Application.Current.MainPage)).GetType() == typeof(ContentPage) && DateTime.UtcNow - started < timeout)
            {
                await Task.Delay(50);
            }

            return page;
        }
    }
}
