/*
 * Common envelope for device messages: ids for device, driver, session, order and message, an
 * optional timestamp, the device location, and a PayLoad whose type each subclass fixes.
 */
namespace DriverApp.Services.Api.Dto
{
using System;

    public abstract class MessageModel<T>
    {
        public string DeviceId { get; set; }

        public DeviceLocation DeviceLocation { get; set; }

        public Guid? DriverId { get; set; }

        public string MessageId { get; set; }

        public Guid OrderId { get; set; }

        public T PayLoad { get; set; }

        public string SessionId { get; set; }

        public DateTime? Timestamp { get; set; }
    }
}
