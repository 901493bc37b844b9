/*
 * Final destination payload of address, coordinates, name, place id and email, sent wrapped in
 * MessageModelPostFinalDestination.
 */
using DriverApp.Services.Api.Dto;

namespace DriverApp.Services.Api.Commands
{
    public class PostFinalDestination
    {
        public Address Address { get; set; }

        public Coordinate Coordinates { get; set; }

        public string Name { get; set; }

        public string PlaceId { get; set; }

        public string Email { get; set; }
    }
}
