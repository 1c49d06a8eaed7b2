// Stand-in for Android's shared preferences store: values kept in memory; Commit and Apply both keep the edits.
using System.Collections.Generic;

namespace Android.Content
{
    internal class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public IDictionary<string, object> All
        {
            get
            {
                lock (values)
                    return new Dictionary<string, object>(values);
            }
        }

        public bool Contains(string key)
        {
            lock (values)
                return values.ContainsKey(key);
        }

        public string GetString(string key, string defValue) => (string)Get(key, defValue);

        public bool GetBoolean(string key, bool defValue) => (bool)Get(key, defValue);

        public int GetInt(string key, int defValue) => (int)Get(key, defValue);

        public long GetLong(string key, long defValue) => (long)Get(key, defValue);

        public float GetFloat(string key, float defValue) => (float)Get(key, defValue);

        public ISharedPreferencesEditor Edit()
        {
            return new Editor(this);
        }

        private object Get(string key, object defValue)
        {
            lock (values)
                return values.TryGetValue(key, out var value) ? value : defValue;
        }

        private class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            private readonly SharedPreferences owner;
            private readonly Dictionary<string, object> changes = new Dictionary<string, object>();

            public Editor(SharedPreferences owner)
            {
                this.owner = owner;
            }

            public ISharedPreferencesEditor PutString(string key, string value) => Put(key, value);

            public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);

            public ISharedPreferencesEditor PutInt(string key, int value) => Put(key, value);

            public ISharedPreferencesEditor PutLong(string key, long value) => Put(key, value);

            public ISharedPreferencesEditor PutFloat(string key, float value) => Put(key, value);

            /// <summary>
            /// A remove and a put of the same key keep whichever came last, where Android applies
            /// every removal before all puts, whatever order they were called in.
            /// </summary>
            public ISharedPreferencesEditor Remove(string key) => Put(key, null);

            /// <summary>
            /// The pending changes are not cleared, so calling Commit again applies them again,
            /// where Android empties the editor on commit.
            /// </summary>
            public bool Commit()
            {
                lock (owner.values)
                {
                    foreach (var change in changes)
                    {
                        if (change.Value == null)
                            owner.values.Remove(change.Key);
                        else
                            owner.values[change.Key] = change.Value;
                    }
                }
                return true;
            }

            public void Apply()
            {
                Commit();
            }

            private ISharedPreferencesEditor Put(string key, object value)
            {
                changes[key] = value;
                return this;
            }
        }
    }
}
