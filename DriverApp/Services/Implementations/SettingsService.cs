/*
 * Stores two boolean app flags in Xamarin.Essentials Preferences, so their values survive
 * restarts. Each getter returns false until its setter has stored a value.
 */
using DriverApp.Services.Interfaces;
using Xamarin.Essentials;

namespace DriverApp.Services.Implementations
{
    public class SettingsService : ISettingsService
    {
        /// <summary>
        /// These key strings identify stored values, so changing one makes previously saved
        /// settings unreachable.
        /// </summary>
        private const string USE_DEFAULT_GOOGLE_NAVIGATION = "use_default_google_navigation";
        private const string HAS_SEEN_BACKGROUND_LOCATION_PERMISSION_DIALOG = "has_seen_background_location_permission_dialog";

        public bool DefaultNativeMap
        {
            get => Preferences.Get(USE_DEFAULT_GOOGLE_NAVIGATION, false);
            set => Preferences.Set(USE_DEFAULT_GOOGLE_NAVIGATION, value);
        }

        public bool HasSeenBackgroundLocationDialog
        {
            get => Preferences.Get(HAS_SEEN_BACKGROUND_LOCATION_PERMISSION_DIALOG, false);
            set => Preferences.Set(HAS_SEEN_BACKGROUND_LOCATION_PERMISSION_DIALOG, value);
        }
    }
}
