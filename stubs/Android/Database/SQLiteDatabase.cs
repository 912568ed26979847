// Part of the working Android.Database.Sqlite replacement: a database file opened with Microsoft.Data.Sqlite.
// The statements are built as Android builds them; every value and selection argument is bound as a
// parameter ('?' in a selection takes the next argument, as text).
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.Content;
using Microsoft.Data.Sqlite;

namespace Android.Database.Sqlite
{
    public class SQLiteDatabase : Java.Lang.Object
    {
        /// <summary>
        /// Has no members here, unlike Android's cursor factory, which declares newCursor.
        /// </summary>
        public interface ICursorFactory
        {
        }

        readonly SqliteConnection connection;
        internal SqliteTransaction Transaction;

        internal SQLiteDatabase(string path)
        {
            connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path, Pooling = false }.ToString());
            connection.Open();
        }

        public bool IsOpen
        {
            get { return connection.State == System.Data.ConnectionState.Open; }
        }

        internal SqliteConnection Connection
        {
            get { return connection; }
        }

        public void Close()
        {
            connection.Close();
        }

        public void ExecSQL(string sql)
        {
            command(sql, null).ExecuteNonQuery();
        }

        public ICursor Query(string table, string[] columns, string selection, string[] selectionArgs, string groupBy, string having, string orderBy)
        {
            var sql = new StringBuilder("SELECT " + (columns == null ? "*" : string.Join(", ", columns)) + " FROM " + table);
            append(sql, " WHERE ", selection);
            append(sql, " GROUP BY ", groupBy);
            append(sql, " HAVING ", having);
            append(sql, " ORDER BY ", orderBy);
            // Every row is read into memory before the cursor is returned, while Android's cursor
            // fills its window from the query as it moves.
            var rows = new List<object[]>();
            using (SqliteDataReader reader = command(sql.ToString(), selectionArgs).ExecuteReader())
                while (reader.Read())
                {
                    var row = new object[reader.FieldCount];
                    for (int i = 0; i < row.Length; i++)
                        row[i] = reader.IsDBNull(i) ? null : reader.GetValue(i);
                    rows.Add(row);
                }
            return new SQLiteCursor(rows);
        }

        /// <summary>
        /// The new row's id, or -1 when the row could not be written (as on Android, the error is only logged).
        /// </summary>
        public long Insert(string table, string nullColumnHack, ContentValues values)
        {
            List<KeyValuePair<string, object>> set = values.ValueSet().ToList();
            if (set.Count == 0 && nullColumnHack != null)
                set.Add(new KeyValuePair<string, object>(nullColumnHack, null));
            string sql = "INSERT INTO " + table + " (" + string.Join(", ", set.Select(v => v.Key)) + ") VALUES (" + string.Join(", ", set.Select(v => "?")) + ")";
            try
            {
                command(sql, set.Select(v => v.Value)).ExecuteNonQuery();
                return (long)command("SELECT last_insert_rowid()", null).ExecuteScalar();
            }
            catch (SqliteException e)
            {
                System.Console.Error.WriteLine("SQLiteDatabase: Error inserting into " + table + ": " + e.Message);
                return -1;
            }
        }

        /// <summary>
        /// The number of rows changed.
        /// </summary>
        public int Update(string table, ContentValues values, string whereClause, string[] whereArgs)
        {
            List<KeyValuePair<string, object>> set = values.ValueSet().ToList();
            // Empty values leave nothing after SET, so SQLite rejects the statement with
            // SqliteException, where Android throws IllegalArgumentException before running
            // anything.
            var sql = new StringBuilder("UPDATE " + table + " SET " + string.Join(", ", set.Select(v => v.Key + " = ?")));
            append(sql, " WHERE ", whereClause);
            return command(sql.ToString(), set.Select(v => v.Value).Concat(whereArgs ?? new string[0])).ExecuteNonQuery();
        }

        /// <summary>
        /// The number of rows deleted; a null where clause deletes all rows.
        /// </summary>
        public int Delete(string table, string whereClause, string[] whereArgs)
        {
            var sql = new StringBuilder("DELETE FROM " + table);
            append(sql, " WHERE ", whereClause);
            return command(sql.ToString(), whereArgs).ExecuteNonQuery();
        }

        static void append(StringBuilder sql, string keyword, string clause)
        {
            if (!string.IsNullOrEmpty(clause))
                sql.Append(keyword).Append(clause);
        }

        SqliteCommand command(string sql, IEnumerable<object> bindArgs)
        {
            SqliteCommand cmd = connection.CreateCommand();
            cmd.Transaction = Transaction;
            cmd.CommandText = numberPlaceholders(sql);
            int index = 0;
            foreach (object arg in bindArgs ?? new object[0])
                cmd.Parameters.AddWithValue("?" + (++index), arg ?? System.DBNull.Value);
            return cmd;
        }

        /// <summary>
        /// SQLite gives each bare '?' the number after the highest so far; Microsoft.Data.Sqlite binds by name,
        /// so the numbers are written out ("?1", "?2" ...). Quoted text and names are left as they are.
        /// </summary>
        static string numberPlaceholders(string sql)
        {
            var result = new StringBuilder();
            int highest = 0;
            for (int i = 0; i < sql.Length; i++)
            {
                char c = sql[i];
                if (c == '\'' || c == '"' || c == '`' || c == '[')
                {
                    int end = sql.IndexOf(c == '[' ? ']' : c, i + 1);
                    end = end < 0 ? sql.Length - 1 : end;
                    result.Append(sql, i, end - i + 1);
                    i = end;
                }
                else if (c == '?')
                {
                    int digits = i + 1;
                    while (digits < sql.Length && char.IsDigit(sql[digits]))
                        digits++;
                    int number = digits > i + 1 ? int.Parse(sql.Substring(i + 1, digits - i - 1)) : highest + 1;
                    highest = System.Math.Max(highest, number);
                    result.Append('?').Append(number);
                    i = digits - 1;
                }
                else
                    result.Append(c);
            }
            return result.ToString();
        }
    }
}
