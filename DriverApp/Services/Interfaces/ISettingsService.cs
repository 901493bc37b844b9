/*
 * Holds two user settings: whether the native map is the default, and whether the background
 * location dialog has been seen.
 */
namespace DriverApp.Services.Interfaces
{
    public interface ISettingsService
    {
        bool DefaultNativeMap { get; set; }

        bool HasSeenBackgroundLocationDialog { get; set; }
    }
}
