/*
 * Pairs an optional Guid id with a Location and a user id string.
 */
using System;

namespace DriverApp.Services.Api.Dto
{
    public class UpdateOrderLocation
    {
        public Guid? Id { get; set; }
        public Location Location { get; set; }
        public string UserId { get; set; }
    }
}
