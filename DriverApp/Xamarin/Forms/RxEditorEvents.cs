/*
 * Adds a Completed observable of EventArgs for an editor, on top of the input-view wrapper, which
 * receives the same editor.
 */
using System;
using System.Reactive.Linq;

namespace Xamarin.Forms
{
    public class RxEditorEvents : RxInputViewEvents
    {
        readonly Editor _data;
        public RxEditorEvents(Editor data) : base(data)
        {
            _data = data;
        }


        public IObservable<EventArgs> Completed => Observable.FromEvent<EventHandler, EventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.Completed += x,
            x => _data.Completed -= x);
    }

}
