// Part of the working Android.Database.Sqlite replacement: the column values of one row to write. As on
// Android, a bool is written as 1 or 0.
using System.Collections.Generic;

namespace Android.Content
{
    public class ContentValues : Java.Lang.Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void Put(string key, string value)
        {
            values[key] = value;
        }

        public void Put(string key, bool value)
        {
            values[key] = value ? 1L : 0L;
        }

        public void Put(string key, int value)
        {
            values[key] = (long)value;
        }

        public void Put(string key, short value)
        {
            values[key] = (long)value;
        }

        public void Put(string key, float value)
        {
            values[key] = (double)value;
        }

        internal IEnumerable<KeyValuePair<string, object>> ValueSet()
        {
            return values;
        }
    }
}
