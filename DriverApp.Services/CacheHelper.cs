using System;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Akavache;
using Newtonsoft.Json;

namespace DriverApp.Services
{
    public static class CacheHelper
    {
        // Returns cached item of type T if it's availble, otherwise fetches it and saves it for next time
        public static async Task<T> GetOrFetchObjectSafe<T>(this IBlobCache cache, string key, Func<Task<T>> fetch, DateTimeOffset? absoluteExpiration = null)
        {
            // replacing https://github.com/xamarin/Akavache/blob/master/src/Akavache/Blobs/IBlobCacheExtensions.cs#L731 as we want to delete the cache, if the value is not possible to parse

            var valueFetched = false;

            // The wrapper records that the fetch delegate ran, so a JsonException can be traced to
            // the fresh value rather than the stored entry.
            Task<T> fetcher()
            {
                valueFetched = true;
                return fetch();
            }

            try
            {
                return await cache.GetOrFetchObject(key, fetcher, absoluteExpiration).ToTask().ConfigureAwait(false);
            }
            catch (JsonException)
            {
                // if the fetched object not valid throw the exception without trying to fetch it again 
                if (valueFetched)
                {
                    throw;
                }
                
                // if the cached object not valid try get a fresh one
                await cache.InvalidateObject<T>(key);
                
                // Reached only when the stored entry failed to parse; the fresh value replaces it
                // with the same expiration.
                var fetched = await fetch().ConfigureAwait(false);
                await cache.InsertObject(key, fetched, absoluteExpiration).ToTask().ConfigureAwait(false);
                // Flush writes the replacement out now rather than waiting for a later flush.
                await cache.Flush().ToTask().ConfigureAwait(false);
                
                return fetched;
            }
        }
    }
}
