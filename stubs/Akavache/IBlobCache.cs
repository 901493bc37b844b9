// Stand-in for Akavache's IBlobCache / ISecureBlobCache: the members the app calls.
using System;
using System.Reactive;

namespace Akavache
{
    public interface IBlobCache : IDisposable
    {
        IObservable<Unit> Insert(string key, byte[] data, DateTimeOffset? absoluteExpiration = null);

        IObservable<byte[]> Get(string key);

        IObservable<Unit> Flush();

        IObservable<Unit> Invalidate(string key);

        IObservable<Unit> InvalidateAll();

        IObservable<Unit> Vacuum();
    }

    public interface ISecureBlobCache : IBlobCache
    {
    }
}
