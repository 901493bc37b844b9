/*
 * Converts notification actions to and from the extras of an Intent that opens MainActivity, so a
 * tapped notification can tell the app what to show. TryCreateIntentForAction writes an action
 * name plus its ids under fixed keys. TryGetNotificationAction reads them back by matching that
 * name against the action type names.
 */
using System;
using Android.Content;
using DriverApp.Models.Notification;

namespace DriverApp.Droid.Helpers
{
    public static class IntentHelper
    {
        private const string ActionKey = "notification.action";
        private const string ActivityIdKey = "activity.id";
        private const string OrderIdKey = "order.id";
        private const string ActivityTypeKey = "activity.type";

        public static INotificationAction TryGetNotificationAction(Intent intent)
        {
            // A null intent or an unknown name gives null. A missing or malformed id becomes
            // Guid.Empty through GetGuid instead of throwing.
            switch (intent?.GetStringExtra(ActionKey))
            {
                case nameof(OpenDetails):
                    return new OpenDetails(GetGuid(intent, ActivityIdKey), GetGuid(intent, OrderIdKey), intent.GetStringExtra(ActivityTypeKey));
                case nameof(OpenImDetails):
                    return new OpenImDetails(GetGuid(intent, ActivityIdKey));
                case nameof(OpenPlanning):
                    return new OpenPlanning();
                case nameof(OpenNightModePlanning):
                    return new OpenNightModePlanning();
                default:
                    return null;
            }
        }

        public static Intent TryCreateIntentForAction(Context context, INotificationAction action)
        {
            // ClearTop with SingleTop brings an existing MainActivity forward and delivers the
            // intent to it, rather than stacking a new one.
            var intent = new Intent(context, typeof(MainActivity))
                .SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);

            switch (action)
            {
                case OpenDetails details:
                    return intent.PutExtra(ActionKey, nameof(OpenDetails))
                        .PutExtra(ActivityIdKey, details.ActivityId.ToString())
                        .PutExtra(OrderIdKey, details.OrderId.ToString())
                        .PutExtra(ActivityTypeKey, details.JobActivityType);
                case OpenImDetails imDetails:
                    return intent.PutExtra(ActionKey, nameof(OpenImDetails))
                        .PutExtra(ActivityIdKey, imDetails.ActivityId.ToString());
                // A null action gives a plain launch intent with no extras.
                case null:
                    return intent;
                // Other actions store only their type name. Reading back recognises such a bare
                // name only for OpenPlanning and OpenNightModePlanning.
                default:
                    return intent.PutExtra(ActionKey, action.GetType().Name);
            }
        }

        private static Guid GetGuid(Intent intent, string key)
        {
            return Guid.TryParse(intent.GetStringExtra(key), out var value) ? value : Guid.Empty;
        }
    }
}
