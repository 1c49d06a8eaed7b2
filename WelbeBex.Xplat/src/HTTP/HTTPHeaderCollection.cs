/*
 * Stores HTTP headers in a dictionary whose names compare with ordinal ignore-case, so
 * "Content-Type" and "content-type" share one entry. The public members are forgiving: the indexer
 * returns null for a missing name, Remove ignores absent names, and Put overwrites. The explicit
 * IDictionary members pass straight to the inner Dictionary and keep its stricter behaviour, such
 * as throwing on a missing key or a duplicate Add. Only the public indexer and Put reject null
 * values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace WelbeBex.Xplat.HTTP
{
    public class HTTPHeaderCollection : IDictionary<string, string>
    {
        /// <summary>
        /// OrdinalIgnoreCase matches names regardless of letter case but without culture rules, so
        /// lookups behave the same on every locale.
        /// </summary>
        private Dictionary<string, string> map = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public int Count => this.map.Count;

        public ICollection<string> Names => this.map.Keys;

        public ICollection<string> Values => this.map.Values;

        public bool IsEmpty => this.map.Count == 0;

        /// <summary>
        /// Public indexer: reading a missing name gives null rather than KeyNotFoundException, so
        /// callers can test the result directly.
        /// </summary>
        public string this[string name]
        {
            get
            {
                string v;
                this.map.TryGetValue(name, out v);
                return v;
            }

            set
            {
                // Null values are refused here, so entries written through this indexer or Put are
                // never null.
                if (value == null) {
                    throw new ArgumentNullException(nameof(value));
                }
                // Assignment replaces any existing entry under a name that differs only in case,
                // keeping the stored key's original spelling.
                this.map[name] = value;
            }
        }

        public void Put(string name, string value)
        {
            this[name] = value;
        }

        public void Remove(string name)
        {
            this.map.Remove(name);
        }

        public void Clear()
        {
            this.map.Clear();
        }

        public bool Contains(string name)
        {
            return this.map.ContainsKey(name);
        }

        ICollection<string> IDictionary<string, string>.Keys => this.map.Keys;

        /// <summary>
        /// Unlike the public indexer, reading a missing key here throws KeyNotFoundException, and
        /// setting a null value is not checked.
        /// </summary>
        string IDictionary<string, string>.this[string key] {
            get { return this.map[key]; }
            set { this.map[key] = value; }
        }

        int ICollection<KeyValuePair<string, string>>.Count => this.map.Count;

        bool ICollection<KeyValuePair<string, string>>.IsReadOnly => false;

        bool IDictionary<string, string>.ContainsKey(string key)
        {
            return this.map.ContainsKey(key);
        }

        void ICollection<KeyValuePair<string, string>>.Add(KeyValuePair<string, string> item)
        {
            // Dictionary.Add throws ArgumentException if the name already exists in any letter
            // case; use Put to overwrite instead.
            this.map.Add(item.Key, item.Value);
        }

        void IDictionary<string, string>.Add(string key, string value)
        {
            this.map.Add(key, value);
        }

        void ICollection<KeyValuePair<string, string>>.Clear()
        {
            this.map.Clear();
        }

        bool ICollection<KeyValuePair<string, string>>.Contains(KeyValuePair<string, string> item)
        {
            // Matches only when the key (case-insensitively) and the value (with the default
            // string comparison) both match.
            return this.map.Contains(item);
        }

        void ICollection<KeyValuePair<string, string>>.CopyTo(KeyValuePair<string, string>[] array, int arrayIndex)
        {
            ((ICollection<KeyValuePair<string, string>>)this.map).CopyTo(array, arrayIndex);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.map.GetEnumerator();
        }

        IEnumerator<KeyValuePair<string, string>> IEnumerable<KeyValuePair<string, string>>.GetEnumerator()
        {
            return this.map.GetEnumerator();
        }

        bool ICollection<KeyValuePair<string, string>>.Remove(KeyValuePair<string, string> item)
        {
            return this.map.Remove(item.Key);
        }

        bool IDictionary<string, string>.Remove(string key)
        {
            return this.map.Remove(key);
        }

        bool IDictionary<string, string>.TryGetValue(string key, out string value)
        {
            return this.map.TryGetValue(key, out value);
        }
    }
}
