/*
 * Platform access to the Firebase token: fetch it, read it asynchronously, or delete the instance
 * ID.
 */
using System.Threading.Tasks;

namespace DriverApp.PlatformServices
{
    public interface IPlatformFirebaseService
    {
        Task<string> GetTokenString();

        Task DeleteInstanceId();

        void FetchFireBaseToken();
    }
}
