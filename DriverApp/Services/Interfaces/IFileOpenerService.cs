/*
 * Opens an attachment or an image found at a URL, given a title and a file name.
 */
using System.Threading.Tasks;

namespace DriverApp.Services.Interfaces
{
    public interface IFileOpenerService
    {
        Task OpenAttachment(string attachmentUrl, string title, string filename);

        Task OpenImage(string imageUrl, string title, string filename);
    }
}
