// Stand-in for Akavache's object extensions: objects are stored as JSON under their key.
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Akavache
{
    public static class JsonSerializationMixin
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None };

        public static IObservable<Unit> InsertObject<T>(this IBlobCache cache, string key, T value, DateTimeOffset? absoluteExpiration = null)
        {
            var data = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value, Settings));
            return cache.Insert(key, data, absoluteExpiration);
        }

        public static IObservable<T> GetObject<T>(this IBlobCache cache, string key)
        {
            return cache.Get(key).Select(data => JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(data), Settings));
        }

        public static IObservable<T> GetOrFetchObject<T>(this IBlobCache cache, string key, Func<Task<T>> fetchFunc, DateTimeOffset? absoluteExpiration = null)
        {
            return cache.GetObject<T>(key).Catch<T, Exception>(ex =>
                ex is JsonException
                    ? Observable.Throw<T>(ex)
                    : Observable.FromAsync(fetchFunc).SelectMany(value => cache.InsertObject(key, value, absoluteExpiration).Select(_ => value)));
        }

        public static IObservable<Unit> InvalidateObject<T>(this IBlobCache cache, string key)
        {
            return cache.Invalidate(key);
        }
    }
}
