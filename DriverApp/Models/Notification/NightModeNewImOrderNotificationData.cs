/*
 * Typed payload of a night-mode notification about a new Im order. It exposes only the Im order
 * id, which is Guid.Empty if missing or unparsable, and its default action opens night-mode
 * planning.
 */
using System;
using System.Collections.Generic;

namespace DriverApp.Models.Notification
{
    public class NightModeNewImOrderNotificationData : TypedNotificationDataBase
    {
        public Guid ImOrderId => this.GetGuidOrDefault("imorder.id");

        public NightModeNewImOrderNotificationData(IDictionary<string, string> data)
            : base(data)
        {
        }

        public INotificationAction GetDefaultNotificationAction()
        {
            return new OpenNightModePlanning();
        }
    }
}
