// Stand-in for Akavache (BlobCache): a key/value cache held in memory, each value kept as JSON
// with its expiry, answered through System.Reactive observables as Akavache does.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Linq;
using Newtonsoft.Json;

namespace Akavache
{
    public static class BlobCache
    {
        public static string ApplicationName { get; set; }
        /// <summary>
        /// Held only in memory, unlike Akavache's LocalMachine, which keeps values on disk.
        /// </summary>
        public static IBlobCache LocalMachine { get; } = new InMemoryBlobCache();
    }

    public interface IBlobCache
    {
        IObservable<Unit> InsertObject<T>(string key, T value, TimeSpan? expiration = null);
        IObservable<T> GetObject<T>(string key);
        IObservable<Unit> Invalidate(string key);
        IObservable<Unit> Flush();
    }

    class InMemoryBlobCache : IBlobCache
    {
        readonly ConcurrentDictionary<string, (string Json, DateTime Expires)> entries = new ConcurrentDictionary<string, (string, DateTime)>();

        public IObservable<Unit> InsertObject<T>(string key, T value, TimeSpan? expiration = null)
        {
            entries[key] = (JsonConvert.SerializeObject(value), expiration.HasValue ? DateTime.UtcNow + expiration.Value : DateTime.MaxValue);
            return Observable.Return(Unit.Default);
        }

        public IObservable<T> GetObject<T>(string key)
        {
            if (!entries.TryGetValue(key, out var entry) || entry.Expires <= DateTime.UtcNow)
                return Observable.Throw<T>(new KeyNotFoundException($"The given key '{key}' was not present in the cache."));
            return Observable.Return(JsonConvert.DeserializeObject<T>(entry.Json));
        }

        public IObservable<Unit> Invalidate(string key)
        {
            entries.TryRemove(key, out _);
            return Observable.Return(Unit.Default);
        }

        /// <summary>
        /// Does nothing here, while Akavache's Flush waits for pending writes to be stored.
        /// </summary>
        public IObservable<Unit> Flush() => Observable.Return(Unit.Default);
    }
}
