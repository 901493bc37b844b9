/*
 * Identifies one driver activity for navigation by carrying either an Im order id or a regular
 * order id, plus the activity type. Each factory sets only one of the two order ids, so the other
 * stays Guid.Empty. FromDriverActivity picks the factory from the type and ids on an API activity.
 */
using System;

using DriverApp.Domain;

namespace DriverApp.Models
{
    public sealed class ActivityIdParameter
    {
        public Guid ActivityId { get; private set; }

        public Guid ImOrderId { get; set; }

        public Guid OrderId { get; private set; }

        public JobActivityType JobActivityType { get; private set; }

        private ActivityIdParameter()
        {
        }

        /// <summary>
        /// Prints only ActivityId and OrderId, so for an Im activity OrderId shows Guid.Empty and
        /// the Im order id does not appear.
        /// </summary>
        public override string ToString()
        {
            return $"{nameof(ActivityId)}: {ActivityId}, {nameof(OrderId)}: {OrderId}";
        }

        public static ActivityIdParameter ForIm(Guid activityId, Guid orderId)
        {
            return new ActivityIdParameter
                   {
                       ActivityId = activityId,
                       ImOrderId = orderId,
                       JobActivityType = JobActivityType.ImOrder
                   };
        }

        public static ActivityIdParameter ForOrder(Guid activityId, Guid orderId, JobActivityType jobActivityType)
        {
            return new ActivityIdParameter
                   {
                       ActivityId = activityId,
                       OrderId = orderId,
                       JobActivityType = jobActivityType
                   };
        }

        public static ActivityIdParameter FromDriverActivity(DriverApp.Services.Api.Dto.DriverActivity activity)
        {
            // An ImOrder activity with a null ImOrderId falls through to ForOrder with the ImOrder
            // type. If OrderId is also null there, OrderId.Value throws InvalidOperationException,
            // and the same happens for any other type with a null OrderId.
            if (activity.JobActivityType == JobActivityType.ImOrder)
            {
                if (activity.ImOrderId.HasValue)
                {
                    return ForIm(activity.Id, activity.ImOrderId.Value);
                }
            }
            return ForOrder(activity.Id, activity.OrderId.Value, activity.JobActivityType);
        }

    }
}
