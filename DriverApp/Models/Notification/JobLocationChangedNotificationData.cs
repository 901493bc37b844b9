/*
 * Typed view over the payload of a job location change, giving job and order ids, job type and
 * vehicle info, with empty defaults for missing keys. Its default action opens the planning screen
 * and carries no id.
 */
using System;
using System.Collections.Generic;

namespace DriverApp.Models.Notification
{
    public class JobLocationChangedNotificationData : TypedNotificationDataBase
    {
        public Guid JobId => this.GetGuidOrDefault("job.id");

        public string JobType => this.GetStringOrDefault("job.type");

        public Guid OrderId => this.GetGuidOrDefault("order.id");

        public string VehicleInfo => this.GetStringOrDefault("vehicle.info");

        public JobLocationChangedNotificationData(IDictionary<string, string> data)
            : base(data)
        {
        }

        public INotificationAction GetDefaultNotificationAction()
        {
            return new OpenPlanning();
        }
    }
}
