/*
 * Controls screen orientation: force landscape or portrait, lock or unlock rotation, or restore
 * the default.
 */
namespace DriverApp.Services.Interfaces
{
    public interface IScreenOrientationService
    {
        void ForceLandscape();

        void ForcePortrait();

        void DisableRotation();

        void EnableRotation();

        void RestoreDefaultOrientation();
    }
}
