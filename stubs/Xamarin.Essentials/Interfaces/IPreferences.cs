// Stand-in for Xamarin.Essentials.Interfaces' IPreferences: the injectable form of Preferences.
namespace Xamarin.Essentials.Interfaces
{
    public interface IPreferences
    {
        bool Get(string key, bool defaultValue);

        void Set(string key, bool value);

        void Clear();
    }
}
