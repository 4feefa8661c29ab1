// Stand-in for the SQLite4Unity3d plugin: its API handed on to sqlite-net (sqlite-net-pcl), which does
// the work.
namespace SQLite4Unity3d
{
    // The values are sqlite-net's (and SQLite's own open flags).
    [System.Flags]
    public enum SQLiteOpenFlags { ReadWrite = 2, Create = 4 }

    public enum CreateFlags { None = 0 }

    public class SQLiteConnection : SQLite.SQLiteConnection
    {
        public SQLiteConnection(string databasePath, SQLiteOpenFlags openFlags, bool storeDateTimeAsTicks = false)
            : base(databasePath, (SQLite.SQLiteOpenFlags)openFlags, storeDateTimeAsTicks) { }

        public SQLite.CreateTableResult CreateTable<T>(CreateFlags createFlags) => CreateTable<T>((SQLite.CreateFlags)createFlags);
    }
}
