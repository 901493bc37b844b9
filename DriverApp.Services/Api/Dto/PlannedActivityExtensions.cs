/*
 * Maps an API PlannedActivity onto a new domain DriverActivity.
 */
using DriverApp.Domain;
using DriverApp.Services.Api.Dto;
using System;

namespace DriverApp.Services.Api.Dto
{
    public static class PlannedActivityExtensions
    {
        public static DriverApp.Domain.DriverActivity AsDriverActivity(this PlannedActivity activity)
        {
            // A missing OrderId becomes Guid.Empty and missing enum values become their defaults,
            // but ActivityId.Value throws InvalidOperationException when ActivityId is null. With
            // no vehicle, the plate is null and IsForeign falls back to true.
            return new DriverApp.Domain.DriverActivity
            {
                OrderId = activity.OrderId ?? Guid.Empty,
                ActivityId = activity.ActivityId.Value,
                LicensePlate = (activity.Vehicle?.LicensePlate, activity.Vehicle?.Properties?.IsForeign ?? true),
                ActivityType = activity.ActivityType ?? default,
                JobType = activity.JobType ?? default,
                OrderType = activity.OrderType ?? default,
                ImDetails = activity.ImDetails?.AsImDetails(),
                IsPriority = activity.IsPriority
            };
        }
    }
}
