/*
 * Extends RxVisualElementEvents with seven list view events: items appearing and disappearing,
 * selection, taps, refreshing, scrolling and scroll-to requests. The list view goes both to the
 * base constructor and to a field that every property reads. Each property returns a new
 * Observable.FromEvent sequence that hooks the event on subscribe and unhooks it on dispose. It
 * forwards only the event arguments, never the sender.
 */
using System;
using System.Reactive.Linq;

namespace Xamarin.Forms
{
    #pragma warning disable
    public class RxListViewEvents : RxVisualElementEvents
    {
        private readonly ListView _data;

        /// <summary>
        /// The field keeps the ListView type, so the properties can reach list view events
        /// directly.
        /// </summary>
        public RxListViewEvents(ListView data) : base(data) {
            this._data = data;
        }

        public IObservable<ItemVisibilityEventArgs> ItemAppearing
        {
            get
            {
                // Appearing and disappearing both deliver ItemVisibilityEventArgs, so a merged
                // stream of the two cannot tell which event an element came from.
                return Observable.FromEvent<EventHandler<ItemVisibilityEventArgs>, ItemVisibilityEventArgs>(
                    eventHandler => (sender, e) => eventHandler(e),
                    x => _data.ItemAppearing += x,
                    x => _data.ItemAppearing -= x);
            }
        }

        public IObservable<ItemVisibilityEventArgs> ItemDisappearing
        {
            get
            {
                return Observable.FromEvent<EventHandler<ItemVisibilityEventArgs>, ItemVisibilityEventArgs>(
                    eventHandler => (sender, e) => eventHandler(e),
                    x => _data.ItemDisappearing += x,
                    x => _data.ItemDisappearing -= x);
            }
        }

        public IObservable<SelectedItemChangedEventArgs> ItemSelected
        {
            get
            {
                // Selection changes and taps are separate events here, and each has its own
                // argument type.
                return Observable.FromEvent<EventHandler<SelectedItemChangedEventArgs>, SelectedItemChangedEventArgs>(
                    eventHandler => (sender, e) => eventHandler(e),
                    x => _data.ItemSelected += x,
                    x => _data.ItemSelected -= x);
            }
        }

        public IObservable<ItemTappedEventArgs> ItemTapped
        {
            get
            {
                return Observable.FromEvent<EventHandler<ItemTappedEventArgs>, ItemTappedEventArgs>(
                    eventHandler => (sender, e) => eventHandler(e),
                    x => _data.ItemTapped += x,
                    x => _data.ItemTapped -= x);
            }
        }

        public IObservable<EventArgs> Refreshing
        {
            get
            {
                // Refreshing uses the non-generic EventHandler, so each element is a plain
                // EventArgs.
                return Observable.FromEvent<EventHandler, EventArgs>(
                    eventHandler => (sender, e) => eventHandler(e),
                    x => _data.Refreshing += x,
                    x => _data.Refreshing -= x);
            }
        }

        public IObservable<ScrolledEventArgs> Scrolled
        {
            get
            {
                // The list view's scroll events use ScrolledEventArgs and
                // ScrollToRequestedEventArgs, unlike the ItemsViewScrolledEventArgs and
                // ScrollToRequestEventArgs of the item view wrapper.
                return Observable.FromEvent<EventHandler<ScrolledEventArgs>, ScrolledEventArgs>(
                    eventHandler => (sender, e) => eventHandler(e),
                    x => _data.Scrolled += x,
                    x => _data.Scrolled -= x);
            }
        }

        public IObservable<ScrollToRequestedEventArgs> ScrollToRequested
        {
            get
            {
                return Observable.FromEvent<EventHandler<ScrollToRequestedEventArgs>, ScrollToRequestedEventArgs>(
                    eventHandler => (sender, e) => eventHandler(e),
                    x => _data.ScrollToRequested += x,
                    x => _data.ScrollToRequested -= x);
            }
        }
    }
    #pragma warning restore
}
