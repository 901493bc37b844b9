/*
 * Gives reactive access to two events of a shell section controller: changes to its item
 * collection and navigation requests. Each property returns a new observable built with
 * Observable.FromEvent. That observable attaches to the stored controller on subscribe and
 * detaches on dispose.
 */
using System;
using System.Collections.Specialized;
using System.Reactive.Linq;

namespace Xamarin.Forms
{
    #pragma warning disable
    public class RxIShellSectionControllerEvents
    {
        private readonly IShellSectionController _data;

        public RxIShellSectionControllerEvents(IShellSectionController data) {
            this._data = data;
        }

        public IObservable<NotifyCollectionChangedEventArgs> ItemsCollectionChanged
        {
            get
            {
                return Observable.FromEvent<NotifyCollectionChangedEventHandler, NotifyCollectionChangedEventArgs>(
                    eventHandler => (sender, e) => eventHandler(e),
                    x => _data.ItemsCollectionChanged += x,
                    x => _data.ItemsCollectionChanged -= x);
            }
        }

        public IObservable<Internals.NavigationRequestedEventArgs> NavigationRequested
        {
            get
            {
                // Only the NavigationRequestedEventArgs reach observers, so the section that
                // raised the request has to be taken from the wrapped controller.
                return Observable.FromEvent<EventHandler<Internals.NavigationRequestedEventArgs>, Internals.NavigationRequestedEventArgs>(
                    eventHandler => (sender, e) => eventHandler(e),
                    x => _data.NavigationRequested += x,
                    x => _data.NavigationRequested -= x);
            }
        }
    }
    #pragma warning restore
}
