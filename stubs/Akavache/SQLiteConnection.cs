// Stand-in for Akavache.Sqlite3.Internal's SQLiteConnection: only the TableChanged event that the app's generated Rx wrapper names.
using System;

namespace Akavache.Sqlite3.Internal
{
    public class SQLiteConnection
    {
        public event EventHandler<NotifyTableChangedEventArgs> TableChanged;

        protected void OnTableChanged(string tableName) => TableChanged?.Invoke(this, new NotifyTableChangedEventArgs(tableName));
    }

    public class NotifyTableChangedEventArgs : EventArgs
    {
        public NotifyTableChangedEventArgs(string tableName)
        {
            TableName = tableName;
        }

        public string TableName { get; }
    }
}
