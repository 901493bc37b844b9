/*
 * Message type that carries domain VehicleDetails as its payload.
 */
namespace DriverApp.Services.Api.Dto
{
    using Domain;

    public class MessageModelVehicleDetails : MessageModel<VehicleDetails>
    {
    }
}
