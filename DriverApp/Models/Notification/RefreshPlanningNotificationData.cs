/*
 * Notification payload built on a new empty dictionary, so it carries no values and the type
 * itself is the whole message.
 */
using System.Collections.Generic;

namespace DriverApp.Models.Notification
{
    public class RefreshPlanningNotificationData : TypedNotificationDataBase
    {
        public RefreshPlanningNotificationData()
            : base(new Dictionary<string, string>())
        {
        }
    }
}
