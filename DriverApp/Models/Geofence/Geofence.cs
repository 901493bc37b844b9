/*
 * Mutable data for one geofence around a latitude and longitude: the activity and order it belongs
 * to, an Im flag, the notification text, and the activity type as a plain string.
 */
using System;

namespace DriverApp.Models.Geofence
{
    public class Geofence
    {
        public Guid ActivityId { get; set; }

        public bool IsIm { get; set; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public string NotificationText { get; set; }

        public Guid OrderId { get; set; }

        public string JobActivityType { get; set; }
    }
}
