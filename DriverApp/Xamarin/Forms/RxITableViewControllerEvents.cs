/*
 * Presents the ModelChanged event of a table view controller as an observable of its event
 * arguments.
 */
using System;
using System.Reactive.Linq;

namespace Xamarin.Forms
{
    #pragma warning disable
    public class RxITableViewControllerEvents
    {
        private readonly ITableViewController _data;

        public RxITableViewControllerEvents(ITableViewController data) {
            this._data = data;
        }

        public IObservable<EventArgs> ModelChanged
        {
            get
            {
                // The sequence never completes on its own, so the subscription must be disposed to
                // unhook the controller.
                return Observable.FromEvent<EventHandler, EventArgs>(
                    eventHandler => (sender, e) => eventHandler(e),
                    x => _data.ModelChanged += x,
                    x => _data.ModelChanged -= x);
            }
        }
    }
    #pragma warning restore
}
