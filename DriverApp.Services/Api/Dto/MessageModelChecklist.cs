/*
 * Message type that carries a Checklist as its payload.
 */
namespace DriverApp.Services.Api.Dto
{
    public class MessageModelChecklist : MessageModel<Checklist>
    {
    }
}
