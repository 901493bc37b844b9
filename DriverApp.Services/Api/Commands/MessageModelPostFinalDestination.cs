/*
 * Closes MessageModel over PostFinalDestination, adding no members, for SetFinalDestination.
 */
using DriverApp.Services.Api.Dto;

namespace DriverApp.Services.Api.Commands
{
    public class MessageModelPostFinalDestination : MessageModel<PostFinalDestination>
    {
    }
}
