// Part of the working Android.Database.Sqlite replacement: opens the database file
// <context's data folder>/databases/<name>; when the file's PRAGMA user_version is not the helper's version,
// OnCreate (new file) or OnUpgrade runs in one transaction and the version is written.
using System.IO;
using Android.Content;

namespace Android.Database.Sqlite
{
    public abstract class SQLiteOpenHelper : Java.Lang.Object
    {
        readonly Context context;
        readonly string name;
        readonly int version;
        SQLiteDatabase database;

        protected SQLiteOpenHelper(Context context, string name, SQLiteDatabase.ICursorFactory factory, int version)
        {
            this.context = context;
            this.name = name;
            this.version = version;
        }

        public abstract void OnCreate(SQLiteDatabase db);

        public abstract void OnUpgrade(SQLiteDatabase db, int oldVersion, int newVersion);

        public SQLiteDatabase WritableDatabase
        {
            get
            {
                if (database != null && database.IsOpen)
                    return database;
                string path = context.GetDatabasePath(name).Path;
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                var db = new SQLiteDatabase(path);
                using (var read = db.Connection.CreateCommand())
                {
                    read.CommandText = "PRAGMA user_version";
                    int current = (int)(long)read.ExecuteScalar();
                    if (current != version)
                        using (db.Transaction = db.Connection.BeginTransaction())
                        {
                            // A file whose version is above the helper's also reaches OnUpgrade
                            // here, with oldVersion above newVersion; Android calls onDowngrade
                            // for it instead, which throws by default.
                            if (current == 0)
                                OnCreate(db);
                            else
                                OnUpgrade(db, current, version);
                            db.ExecSQL("PRAGMA user_version = " + version);
                            db.Transaction.Commit();
                            db.Transaction = null;
                        }
                }
                database = db;
                return db;
            }
        }

        public void Close()
        {
            if (database != null && database.IsOpen)
                database.Close();
            database = null;
        }
    }
}
