/*
 * Answer to GetOrderHasTransportAfterFirstService: the order id and whether transport follows its
 * first service.
 */
using System;

namespace DriverApp.Services.Api.Dto
{
    public class TransportAfterFirstServiceModel
    {
        public Guid OrderId { get; set; }
        public bool OrderHasTransportAfterFirstService { get; set; }
    }
}
