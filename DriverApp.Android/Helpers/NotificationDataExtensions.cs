/*
 * Turns a push message's string data into a typed notification object chosen by its
 * "notification.type" value. The whole dictionary is passed on so the chosen type can read its own
 * fields.
 */
using System.Collections.Generic;
using DriverApp.Models.Notification;

namespace DriverApp.Droid.Helpers
{
    public static class NotificationDataExtensions
    {
        public static TypedNotificationDataBase ToNotificationDataObject(this IDictionary<string, string> data)
        {
            // A missing key leaves type null, which falls to the default case.
            data.TryGetValue("notification.type", out var type);

            switch (type)
            {
                case "JobAssigned":
                    return new JobAssignedNotificationData(data);
                case "ImJobAssigned":
                    return new ImJobAssignedNotificationData(data);
                case "JobUnassigned":
                    return new JobUnassignedNotificationData(data);
                case "JobLocationChanged":
                    return new JobLocationChangedNotificationData(data);
                case "NightModeNewOrder":
                    return new NightModeNewOrderNotificationData(data);
                case "NightModeNewImOrder":
                    return new NightModeNewImOrderNotificationData(data);
                case "TestPushNotification":
                    // Priority is true only for the exact string "true". For example, "True" or a
                    // missing key gives false.
                    return new TestPushNotification(data, data.TryGetValue("notification.priority", out var priority) && priority == "true");
                default:
                    // Any unknown or missing type becomes a planning refresh, so every message
                    // yields some object.
                    return new RefreshPlanningNotificationData();
            }
        }
    }
}
