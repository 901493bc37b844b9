// Stand-in for Akavache's blob caches: entries with an optional expiry, kept in memory and,
// when a file is given, written to that file on Flush so that a later start reads them back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using Newtonsoft.Json;

namespace Akavache
{
    public class InMemoryBlobCache : ISecureBlobCache
    {
        private readonly object _gate = new object();
        private readonly string _file;
        private Dictionary<string, Entry> _entries = new Dictionary<string, Entry>();

        public InMemoryBlobCache(string file = null)
        {
            _file = file;
            if (_file != null && File.Exists(_file))
            {
                _entries = JsonConvert.DeserializeObject<Dictionary<string, Entry>>(File.ReadAllText(_file)) ?? _entries;
            }
        }

        public IObservable<Unit> Insert(string key, byte[] data, DateTimeOffset? absoluteExpiration = null)
        {
            lock (_gate)
            {
                _entries[key] = new Entry { Data = data, Expiration = absoluteExpiration };
            }

            return Observable.Return(Unit.Default);
        }

        public IObservable<byte[]> Get(string key)
        {
            lock (_gate)
            {
                if (_entries.TryGetValue(key, out var entry))
                {
                    if (entry.Expiration == null || entry.Expiration > DateTimeOffset.Now)
                    {
                        return Observable.Return(entry.Data);
                    }

                    _entries.Remove(key);
                }
            }

            return Observable.Throw<byte[]>(new KeyNotFoundException($"The given key '{key}' was not present in the cache."));
        }

        public IObservable<Unit> Flush()
        {
            if (_file != null)
            {
                lock (_gate)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(_file));
                    File.WriteAllText(_file, JsonConvert.SerializeObject(_entries));
                }
            }

            return Observable.Return(Unit.Default);
        }

        public IObservable<Unit> Invalidate(string key)
        {
            lock (_gate)
            {
                _entries.Remove(key);
            }

            return Flush();
        }

        public IObservable<Unit> InvalidateAll()
        {
            lock (_gate)
            {
                _entries.Clear();
            }

            return Flush();
        }

        public IObservable<Unit> Vacuum()
        {
            lock (_gate)
            {
                foreach (var key in _entries.Where(x => x.Value.Expiration <= DateTimeOffset.Now).Select(x => x.Key).ToList())
                {
                    _entries.Remove(key);
                }
            }

            return Flush();
        }

        /// <summary>
        /// Disposing only flushes, and the cache keeps working afterwards. In Akavache, calls on a
        /// disposed cache fail with ObjectDisposedException.
        /// </summary>
        public void Dispose()
        {
            Flush().Wait();
        }

        private class Entry
        {
            public byte[] Data { get; set; }

            public DateTimeOffset? Expiration { get; set; }
        }
    }
}
