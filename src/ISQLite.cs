/*
 * Contract that hands callers a sqlite-net SQLiteConnection, leaving where it points to
 * implementations.
 */
using SQLite;

namespace TelneTo
{
    public interface ISQLite
    {
        SQLiteConnection GetConnection();
    }
}
