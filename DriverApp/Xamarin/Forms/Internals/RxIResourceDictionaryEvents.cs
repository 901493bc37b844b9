/*
 * Exposes the ValuesChanged event of an IResourceDictionary as an Rx observable of
 * ResourcesChangedEventArgs. Because the wrapper holds the interface, any implementation can be
 * passed in. A subscription hooks ValuesChanged on that instance, unhooks it on dispose, and
 * passes along only the args.
 */
using System;
using System.Reactive.Linq;

namespace Xamarin.Forms.Internals
{
    public class RxIResourceDictionaryEvents
    {
        private readonly IResourceDictionary _data;

        public RxIResourceDictionaryEvents(IResourceDictionary data)
        {
            _data = data;
        }

        public System.IObservable<ResourcesChangedEventArgs> ValuesChanged
            => System.Reactive.Linq.Observable.FromEvent<System.EventHandler<ResourcesChangedEventArgs>, ResourcesChangedEventArgs>(eventHandler =>
            {
                return new System.EventHandler<ResourcesChangedEventArgs>( (sender, e) =>
                {
                    eventHandler(e);
                });
            }, x =>
            {
                _data.ValuesChanged += x;
            }, x =>
            {
                _data.ValuesChanged -= x;
            });
    }
}
