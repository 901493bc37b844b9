/*
 * Message reporting arrival at an activity, with a flag for whether a geofence triggered it.
 */
using System;

namespace DriverApp.Services.Api.Dto
{
    public class MessageModelDriverArrived : MessageModel<DriverArrived>
    {
    }

    public class DriverArrived
    {
        public Guid? ActivityId { get; set; }

        public bool IsTriggeredByGeofence { get; set; }
    }
}
