/*
 * Notification action asking for an activity's details. It holds the activity id, the order id and
 * the activity type as the raw payload string.
 */
using System;

namespace DriverApp.Models.Notification
{
    public class OpenDetails : INotificationAction
    {
        public Guid ActivityId { get; }

        public Guid OrderId { get; }

        public string JobActivityType { get; }

        public OpenDetails(Guid activityId, Guid orderId, string jobActivityType)
        {
            ActivityId = activityId;
            OrderId = orderId;
            JobActivityType = jobActivityType;
        }
    }
}
