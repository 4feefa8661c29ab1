// Stand-in for the SQLite4Unity3d plugin: its API handed on to sqlite-net (sqlite-net-pcl), which does
// the work.
namespace SQLite4Unity3d
{
    [System.Flags]
    public enum SQLiteOpenFlags { ReadOnly = 1, ReadWrite = 2, Create = 4, NoMutex = 0x8000, FullMutex = 0x10000, SharedCache = 0x20000, PrivateCache = 0x40000 }

    [System.Flags]
    public enum CreateFlags { None = 0, ImplicitPK = 1, ImplicitIndex = 2, AllImplicit = 3, AutoIncPK = 4, FullTextSearch3 = 0x100, FullTextSearch4 = 0x200 }

    public class SQLiteConnection : SQLite.SQLiteConnection
    {
        public SQLiteConnection(string databasePath, SQLiteOpenFlags openFlags, bool storeDateTimeAsTicks = false)
            : base(databasePath, (SQLite.SQLiteOpenFlags)openFlags, storeDateTimeAsTicks) { }

        public SQLite.CreateTableResult CreateTable<T>(CreateFlags createFlags) => CreateTable<T>((SQLite.CreateFlags)createFlags);
    }
}
