/*
 * Message type that carries an Address as its payload.
 */
namespace DriverApp.Services.Api.Dto
{
    public class MessageModelAddress : MessageModel<Address>
    {
    }
}
