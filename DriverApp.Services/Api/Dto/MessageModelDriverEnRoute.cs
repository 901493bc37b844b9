/*
 * Message reporting that the driver is on the way to an activity.
 */
using System;

namespace DriverApp.Services.Api.Dto
{
    public class MessageModelDriverEnRoute : MessageModel<DriverEnRoute>
    {
    }

    public class DriverEnRoute
    {
        public Guid? ActivityId { get; set; }
    }
}
