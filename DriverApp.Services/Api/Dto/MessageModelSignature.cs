/*
 * Message type that carries a Signature as its payload.
 */
namespace DriverApp.Services.Api.Dto
{
    public class MessageModelSignature : MessageModel<Signature>
    {
    }
}
