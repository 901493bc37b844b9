/*
 * Typed view over the payload of a job-assigned notification. Values are read on each access, so
 * an absent or unparsable id becomes Guid.Empty and an absent string becomes empty. The default
 * action opens the activity details using ActivityId, OrderId and the activity type string.
 */
using System;
using System.Collections.Generic;

namespace DriverApp.Models.Notification
{
    public class JobAssignedNotificationData : TypedNotificationDataBase
    {
        public Guid ActivityId => this.GetGuidOrDefault("activity.id");

        public string ActivityType => this.GetStringOrDefault("activity.type");

        public Guid JobId => this.GetGuidOrDefault("job.id");

        public string JobType => this.GetStringOrDefault("job.type");

        /// <summary>
        /// Reads the same "activity.type" key as ActivityType, so the two always return the same
        /// value.
        /// </summary>
        public string JobActivityType => this.GetStringOrDefault("activity.type");

        public string LocationInfo => this.GetStringOrDefault("location.info");

        public Guid OrderId => this.GetGuidOrDefault("order.id");

        public string VehicleInfo => this.GetStringOrDefault("vehicle.info");

        public JobAssignedNotificationData(IDictionary<string, string> data)
            : base(data)
        {
        }

        public INotificationAction GetDefaultNotificationAction()
        {
            return new OpenDetails(ActivityId, OrderId, JobActivityType);
        }
    }
}
