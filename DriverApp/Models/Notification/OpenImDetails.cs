/*
 * Notification action asking to open the Im details for one activity id.
 */
using System;

namespace DriverApp.Models.Notification
{
    public class OpenImDetails : INotificationAction
    {
        public Guid ActivityId { get; }

        public OpenImDetails(Guid activityId)
        {
            ActivityId = activityId;
        }
    }
}
