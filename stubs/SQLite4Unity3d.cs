// Stand-in for SQLite4Unity3d: its connection hands on to sqlite-net's.
namespace SQLite4Unity3d {
    public class SQLiteConnection : SQLite.SQLiteConnection {
        public SQLiteConnection(string databasePath) : base(databasePath) { }
    }
}
