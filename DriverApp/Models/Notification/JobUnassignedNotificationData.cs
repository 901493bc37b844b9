/*
 * Typed view over a job-unassigned payload. Job and order ids fall back to Guid.Empty, and job
 * type, vehicle info and location info fall back to empty strings when absent. The default action
 * opens the planning screen and carries no ids.
 */
using System;
using System.Collections.Generic;

namespace DriverApp.Models.Notification
{
    public class JobUnassignedNotificationData : TypedNotificationDataBase
    {
        public Guid JobId => this.GetGuidOrDefault("job.id");

        public string JobType => this.GetStringOrDefault("job.type");

        public Guid OrderId => this.GetGuidOrDefault("order.id");

        public string VehicleInfo => this.GetStringOrDefault("vehicle.info");

        public string LocationInfo => this.GetStringOrDefault("location.info");

        public JobUnassignedNotificationData(IDictionary<string, string> data)
            : base(data)
        {
        }

        public INotificationAction GetDefaultNotificationAction()
        {
            return new OpenPlanning();
        }
    }
}
