/*
 * Notification payload that keeps the raw data and adds an IsPriority flag fixed at construction;
 * it has no typed accessors of its own.
 */
using System.Collections.Generic;

namespace DriverApp.Models.Notification
{
    public class TestPushNotification : TypedNotificationDataBase
    {
        public TestPushNotification(IDictionary<string, string> data, bool isPriority)
            : base(data)
        {
            IsPriority = isPriority;
        }

        public bool IsPriority { get; }
    }
}
