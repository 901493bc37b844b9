// Stand-in for Xamarin.Essentials' Preferences: values kept for the life of the process.
using System.Collections.Generic;
using Xamarin.Essentials.Interfaces;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        private static readonly PreferencesImplementation _current = new PreferencesImplementation();

        public static bool Get(string key, bool defaultValue) => _current.Get(key, defaultValue);

        public static void Set(string key, bool value) => _current.Set(key, value);

        public static void Clear() => _current.Clear();
    }

    public class PreferencesImplementation : IPreferences
    {
        private readonly Dictionary<string, bool> _values = new Dictionary<string, bool>();

        public bool Get(string key, bool defaultValue)
        {
            lock (_values)
            {
                return _values.TryGetValue(key, out var value) ? value : defaultValue;
            }
        }

        public void Set(string key, bool value)
        {
            lock (_values)
            {
                _values[key] = value;
            }
        }

        public void Clear()
        {
            lock (_values)
            {
                _values.Clear();
            }
        }
    }
}
