/*
 * Shows a multi-line text prompt. The title and button texts are optional, and the placeholder
 * defaults to empty.
 */
using System.Threading.Tasks;
using DriverApp.Models.Results;

namespace DriverApp.Services.Interfaces
{
    public interface IPromptService
    {
        Task<MultilinePromptResult> PromptMultiLineAsync(string message, string title = null, string okText = null, string cancelText = null, string placeholder = "");
    }
}
