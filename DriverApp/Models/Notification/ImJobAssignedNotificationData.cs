/*
 * Typed view over the key-value payload of an Im job-assigned notification. Each property reads
 * its key on every access through the base helpers, so a missing or unparsable id comes back as
 * Guid.Empty and a missing string as empty. The default action opens the Im details for
 * ActivityId.
 */
using System;
using System.Collections.Generic;

namespace DriverApp.Models.Notification
{
    public class ImJobAssignedNotificationData : TypedNotificationDataBase
    {
        public Guid ActivityId => this.GetGuidOrDefault("activity.id");

        public Guid ImOrderId => this.GetGuidOrDefault("imorder.id");
        public Guid JobId => this.GetGuidOrDefault("job.id");

        public string JobType => this.GetStringOrDefault("job.type");

        public string LocationInfo => this.GetStringOrDefault("location.info");

        public ImJobAssignedNotificationData(IDictionary<string, string> data)
            : base(data)
        {
        }

        public INotificationAction GetDefaultNotificationAction()
        {
            return new OpenImDetails(ActivityId);
        }
    }
}
