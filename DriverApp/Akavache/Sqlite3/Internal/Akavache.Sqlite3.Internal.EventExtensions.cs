/*
 * Turns the SQLite connection's TableChanged event into an observable. Events() wraps a
 * connection, and each subscription to TableChanged adds a handler that is removed when the
 * subscription is disposed.
 */
using System;
using System.Reactive.Linq;
using System.Diagnostics.CodeAnalysis;

namespace Akavache.Sqlite3.Internal
{
    public static class EventExtensions
    {
        public static RxSQLiteConnectionEvents Events(this SQLiteConnection item)
        {
            return new RxSQLiteConnectionEvents(item);
        }
    }

    public class RxSQLiteConnectionEvents
    {
        readonly SQLiteConnection _data;

        public RxSQLiteConnectionEvents(SQLiteConnection data)
        {
            _data = data;
        }

        /// <summary>
        /// The adapter lambda drops the sender, so observers receive only the event arguments.
        /// </summary>
        public IObservable<NotifyTableChangedEventArgs> TableChanged => Observable.FromEvent<EventHandler<NotifyTableChangedEventArgs>, NotifyTableChangedEventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.TableChanged += x,
            x => _data.TableChanged -= x);
    }
}
