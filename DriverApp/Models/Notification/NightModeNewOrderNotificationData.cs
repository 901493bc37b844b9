/*
 * Typed payload of a night-mode new-order notification. It exposes only the order id, which is
 * Guid.Empty if missing or unparsable, and its default action opens night-mode planning.
 */
using System;
using System.Collections.Generic;

namespace DriverApp.Models.Notification
{
    public class NightModeNewOrderNotificationData : TypedNotificationDataBase
    {
        public Guid OrderId => this.GetGuidOrDefault("order.id");

        public NightModeNewOrderNotificationData(IDictionary<string, string> data)
            : base(data)
        {
        }

        public INotificationAction GetDefaultNotificationAction()
        {
            return new OpenNightModePlanning();
        }
    }
}
