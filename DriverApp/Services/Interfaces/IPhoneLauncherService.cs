/*
 * Launches the phone dialer for the given number.
 */
using System.Threading.Tasks;

namespace DriverApp.Services.Interfaces
{
    public interface IPhoneLauncherService
    {
        Task LaunchPhoneDialer(string number);
    }
}
