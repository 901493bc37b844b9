// Stand-in for Mono.Android's Android.OS.Bundle: a map of typed values by key.
using System.Collections.Generic;

namespace Android.OS
{
    public sealed class Bundle : Java.Lang.Object
    {
        private readonly Dictionary<string, object> _values;

        public Bundle()
        {
            _values = new Dictionary<string, object>();
        }

        public Bundle(Bundle bundle)
        {
            _values = new Dictionary<string, object>(bundle._values);
        }

        public ICollection<string> KeySet() => _values.Keys;

        public bool ContainsKey(string key) => _values.ContainsKey(key);

        public void PutAll(Bundle bundle)
        {
            foreach (var pair in bundle._values)
            {
                _values[pair.Key] = pair.Value;
            }
        }

        public void PutString(string key, string value) => _values[key] = value;

        public void PutInt(string key, int value) => _values[key] = value;

        public void PutBoolean(string key, bool value) => _values[key] = value;

        public string GetString(string key) => _values.TryGetValue(key, out var value) ? value as string : null;

        public int GetInt(string key, int defaultValue = 0) => _values.TryGetValue(key, out var value) && value is int i ? i : defaultValue;

        public bool GetBoolean(string key, bool defaultValue = false) => _values.TryGetValue(key, out var value) && value is bool b ? b : defaultValue;
    }
}
