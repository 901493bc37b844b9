/*
 * Body of INightPlanningClient.PostOrder, describing a new order by customer, reference, type,
 * note, plate, and incident and destination locations; the alias makes OrderLocation mean the Dto
 * type.
 */
using DriverApp.Domain;
using DriverApp.Services.Api.Dto;
using System;
using OrderLocation = DriverApp.Services.Api.Dto.OrderLocation;

namespace DriverApp.Services.Api.Commands
{
    public class PostOrder
    {
        public Guid CustomerId { get; set; }

        public string ExternalReference { get; set; }

        public OrderType OrderType { get; set; }

        public string OrderNote { get; set; }

        public string LicensePlate { get; set; }

        public OrderLocation IncidentLocation { get; set; }

        public OrderLocation Destination { get; set; }
    }
}
