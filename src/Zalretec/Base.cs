using System;
using System.Collections;
using System.Text;

namespace Zalretec
{
    /// <summary>
    /// Small helpers for arrays and for the Hashtables that MiniJSON decodes server messages into.
    /// </summary>
    public static class Base
    {
        /// <summary>
        /// Position of the first element equal to value, or -1 when there is none.
        /// </summary>
        public static int GetArrayIndex<T>(T[] array, T value)
        {
            return Array.IndexOf(array, value);
        }

        /// <summary>
        /// A missing key or a null value gives defaultValue. Numbers and numeric strings are both
        /// read, since MiniJSON hands numbers back as double.
        /// </summary>
        public static int GetHashValue(Hashtable hash, string key, int defaultValue)
        {
            object value = hash[key];
            if (value == null)
            {
                return defaultValue;
            }
            return Convert.ToInt32(value);
        }

        /// <summary>
        /// A missing key or a null value gives defaultValue; anything else is read as its text.
        /// </summary>
        public static string GetHashValue(Hashtable hash, string key, string defaultValue)
        {
            object value = hash[key];
            if (value == null)
            {
                return defaultValue;
            }
            return value.ToString();
        }

        /// <summary>
        /// One line for the log, e.g. {type:Login, code:0}. Nested Hashtables are written the same
        /// way; other values by their ToString.
        /// </summary>
        public static string HashtableToString(Hashtable hash)
        {
            if (hash == null)
            {
                return "null";
            }
            StringBuilder sb = new StringBuilder("{");
            bool first = true;
            foreach (DictionaryEntry entry in hash)
            {
                if (!first)
                {
                    sb.Append(", ");
                }
                first = false;
                sb.Append(entry.Key).Append(":");
                Hashtable inner = entry.Value as Hashtable;
                sb.Append(inner != null ? HashtableToString(inner) : (entry.Value == null ? "null" : entry.Value.ToString()));
            }
            return sb.Append("}").ToString();
        }
    }
}
