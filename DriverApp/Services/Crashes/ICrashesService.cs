/*
 * Contract for the two test-error methods that CrashesService implements.
 */
namespace DriverApp.Services.Crashes
{
    public interface ICrashesService
    {
        void ThrowMockIosCrash();

        void ThrowMockAndroidCrash();
    }
}
