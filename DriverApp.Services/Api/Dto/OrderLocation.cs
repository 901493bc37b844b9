/*
 * Converts an order's location and contact data between API and domain shapes. The contact strings
 * are copied unchanged, and the nested location goes through AsVehicleLocation or
 * Location.FromVehicleLocation. The static method on OrderLocation forwards to
 * OrderLocationExtensions.
 */
namespace DriverApp.Services.Api.Dto
{
    public class OrderLocation
    {
        public string CellPhoneNumber { get; set; }

        public string Email { get; set; }

        public string Explanation { get; set; }

        public Location Location { get; set;}

        public string PhoneNumber { get; set; }

        public string Reason { get; set; }

        public static OrderLocation FromOrderLocation(Domain.OrderLocation orderLocation)
        {
            return OrderLocationExtensions.FromOrderLocation(orderLocation);
        }
    }

    public static class OrderLocationExtensions
    {
        public static Domain.OrderLocation AsOrderLocation(this OrderLocation orderLocation)
        {
            // A null input passes through as null.
            if (orderLocation == null)
            {
                return null;
            }

            // A missing Location yields a null VehicleLocation instead of an exception.
            return new Domain.OrderLocation
            {
                VehicleLocation = orderLocation.Location?.AsVehicleLocation(),
                CellPhoneNumber = orderLocation.CellPhoneNumber,
                Email = orderLocation.Email,
                Explanation = orderLocation.Explanation,
                PhoneNumber = orderLocation.PhoneNumber,
                Reason = orderLocation.Reason
            };
        }

        public static OrderLocation FromOrderLocation(Domain.OrderLocation orderLocation)
        {
            if (orderLocation == null)
            {
                return null;
            }

            // A non-null orderLocation with a null VehicleLocation throws, because
            // FromVehicleLocation reads RoadType without a guard.
            return new OrderLocation
            {
                Location = Location.FromVehicleLocation(orderLocation.VehicleLocation),
                CellPhoneNumber = orderLocation.CellPhoneNumber,
                Email = orderLocation.Email,
                Explanation = orderLocation.Explanation,
                PhoneNumber = orderLocation.PhoneNumber,
                Reason = orderLocation.Reason
            };
        }
    }
}
