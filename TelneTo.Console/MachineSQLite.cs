// The app's SQLite database on this machine: one connection to a file in the app's data folder.
using System.IO;
using SQLite;

namespace TelneTo.Head
{
    public class MachineSQLite : ISQLite
    {
        SQLiteConnection connection;

        public static string DatabasePath => Path.Combine(PCLStorage.FileSystem.Current.LocalStorage.Path, "TelneTo.db3");

        // The app's background work shares the connection, so SQLite serialises its use.
        public SQLiteConnection GetConnection()
        {
            lock (this)
                return connection ?? (connection = new SQLiteConnection(DatabasePath, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create | SQLiteOpenFlags.FullMutex));
        }
    }
}
