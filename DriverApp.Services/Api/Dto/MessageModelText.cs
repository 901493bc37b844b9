/*
 * Message type whose payload is a plain string.
 */
namespace DriverApp.Services.Api.Dto
{
    public class MessageModelText : MessageModel<string>
    {
    }
}
