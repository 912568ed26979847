// Part of the working Android.Database.Sqlite replacement: a cursor over the rows a query read (all rows
// are read at once). Values keep the type SQLite stored them with; the getters convert as Android does.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Android.Database
{
    public interface ICursor
    {
        int Count { get; }
        bool IsAfterLast { get; }
        bool MoveToFirst();
        bool MoveToNext();
        string GetString(int columnIndex);
        int GetInt(int columnIndex);
        float GetFloat(int columnIndex);
        void Close();
    }

    class SQLiteCursor : Java.Lang.Object, ICursor
    {
        readonly List<object[]> rows;
        int position = -1;

        internal SQLiteCursor(List<object[]> rows)
        {
            this.rows = rows;
        }

        public int Count
        {
            get { return rows.Count; }
        }

        public bool IsAfterLast
        {
            get { return rows.Count == 0 || position == rows.Count; }
        }

        public bool MoveToFirst()
        {
            position = Math.Min(0, rows.Count);
            return rows.Count > 0;
        }

        public bool MoveToNext()
        {
            position = Math.Min(position + 1, rows.Count);
            return position < rows.Count;
        }

        /// <summary>
        /// Drops the rows read; the cursor is empty afterwards.
        /// </summary>
        public void Close()
        {
            rows.Clear();
        }

        object value(int columnIndex)
        {
            return rows[position][columnIndex];
        }

        public string GetString(int columnIndex)
        {
            object v = value(columnIndex);
            return v == null ? null : Convert.ToString(v, CultureInfo.InvariantCulture);
        }

        public int GetInt(int columnIndex)
        {
            object v = value(columnIndex);
            return v is long whole ? (int)whole : (int)number(v);
        }

        public float GetFloat(int columnIndex)
        {
            return (float)number(value(columnIndex));
        }

        /// <summary>
        /// Text that is not a number and NULL read as 0, as SQLite converts them.
        /// </summary>
        static double number(object v)
        {
            if (v is long whole)
                return whole;
            if (v is double real)
                return real;
            return v is string text && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double parsed) ? parsed : 0;
        }
    }
}
