/*
 * Every write runs through Set, which opens a fresh editor and passes it to Save. Set removes the
 * key when the value is null, or else runs the type's put action. The nullable getters check
 * Contains before reading, so a stored 0 or false is told apart from a missing key, which returns
 * the caller's default. Secure strings sit in the same preferences file as ordinary values, under
 * keys with a fixed prefix, and Clear and ClearSecureStrings split the keys on that prefix.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;

namespace WelbeBex.Xplat.Droid
{
    /// <summary>
    /// Keeps the settings in the app's default shared preferences. A synchronous change is
    /// committed, any other is applied.
    /// </summary>
    public class AndroidSettingsStore : ISettingsStore
    {
        /// <summary>
        /// RemoveAll sorts keys by whether they start with this text, so an ordinary key that
        /// happens to begin with it would be cleared as a secure one.
        /// </summary>
        private const string SecurePrefix = "~!~!~!~";

        /// <summary>
        /// Opened once per store instance from Application.Context, in private mode, so the
        /// application context must exist before the store is constructed.
        /// </summary>
        private readonly ISharedPreferences preferences =
            Application.Context.GetSharedPreferences(Application.Context.PackageName + "_preferences", FileCreationMode.Private);

        public string GetString(string key, string defaultValue = null)
        {
            return this.preferences.GetString(key, defaultValue);
        }

        public void SetString(string key, string value, bool synchronously = false)
        {
            this.Set(key, value, e => e.PutString(key, value), synchronously);
        }

        public string GetSecureString(string key, string defaultValue = null)
        {
            return this.GetString(SecurePrefix + key, defaultValue);
        }

        public void SetSecureString(string key, string value)
        {
            this.SetString(SecurePrefix + key, value);
        }

        /// <summary>
        /// Contains guards the read because GetBoolean's fallback of false could not be told apart
        /// from a stored false.
        /// </summary>
        public bool? GetBool(string key, bool? defaultValue = null)
        {
            return this.preferences.Contains(key) ? this.preferences.GetBoolean(key, false) : defaultValue;
        }

        public void SetBool(string key, bool? value, bool synchronously = false)
        {
            // value.Value is read only inside put, which Set calls just for a non-null value, so a
            // null never reaches it; the same holds for every typed setter.
            this.Set(key, value, e => e.PutBoolean(key, value.Value), synchronously);
        }

        public int? GetInt(string key, int? defaultValue = null)
        {
            return this.preferences.Contains(key) ? this.preferences.GetInt(key, 0) : defaultValue;
        }

        public void SetInt(string key, int? value, bool synchronously = false)
        {
            this.Set(key, value, e => e.PutInt(key, value.Value), synchronously);
        }

        public long? GetLong(string key, long? defaultValue = null)
        {
            return this.preferences.Contains(key) ? this.preferences.GetLong(key, 0) : defaultValue;
        }

        public void SetLong(string key, long? value, bool synchronously = false)
        {
            this.Set(key, value, e => e.PutLong(key, value.Value), synchronously);
        }

        public float? GetFloat(string key, float? defaultValue = null)
        {
            return this.preferences.Contains(key) ? this.preferences.GetFloat(key, 0) : defaultValue;
        }

        public void SetFloat(string key, float? value, bool synchronously = false)
        {
            this.Set(key, value, e => e.PutFloat(key, value.Value), synchronously);
        }

        /// <summary>
        /// Doubles are kept as the long with the same bits, so nothing is lost.
        /// </summary>
        public double? GetDouble(string key, double? defaultValue = null)
        {
            // For example 1.5 is stored as the long 4609434218613702656, and reading that long
            // back gives exactly 1.5.
            return this.preferences.Contains(key) ? BitConverter.Int64BitsToDouble(this.preferences.GetLong(key, 0)) : defaultValue;
        }

        public void SetDouble(string key, double? value, bool synchronously = false)
        {
            this.Set(key, value, e => e.PutLong(key, BitConverter.DoubleToInt64Bits(value.Value)), synchronously);
        }

        /// <summary>
        /// String arrays are kept in order as a JSON array string.
        /// </summary>
        public string[] GetStringArray(string key, string[] defaultValue = null)
        {
            var json = this.preferences.GetString(key, null);
            // Only a missing key gives the default; any stored text is parsed as a JSON array.
            return json != null ? JSONArray.Parse(json).AsStrings().ToArray() : defaultValue;
        }

        public void SetStringArray(string key, string[] value, bool synchronously = false)
        {
            this.Set(key, value, e =>
            {
                var array = new JSONArray();
                // Runs only for a non-null array, so an empty array is still written rather than
                // removing the key.
                foreach (var item in value)
                    array.AddString(item);
                e.PutString(key, array.ToJSONString());
            }, synchronously);
        }

        public bool Contains(string key)
        {
            return this.preferences.Contains(key);
        }

        public void Remove(string key, bool synchronously = false)
        {
            this.Set(key, null, null, synchronously);
        }

        public void RemoveSecureString(string key)
        {
            this.Remove(SecurePrefix + key);
        }

        public void Clear(bool synchronously = false)
        {
            // Removes only keys without the secure prefix, so secure strings survive Clear.
            this.RemoveAll(false, synchronously);
        }

        public void ClearSecureStrings()
        {
            // Secure strings are always cleared with Apply, never committed synchronously.
            this.RemoveAll(true, false);
        }

        /// <summary>
        /// A null value removes the key; otherwise put writes it.
        /// </summary>
        private void Set(string key, object value, Action<ISharedPreferencesEditor> put, bool synchronously)
        {
            // Each call opens its own editor, so every setter saves one change on its own.
            var editor = this.preferences.Edit();
            if (value == null)
                editor.Remove(key);
            else
                put(editor);
            this.Save(editor, synchronously);
        }

        private void RemoveAll(bool secure, bool synchronously)
        {
            var editor = this.preferences.Edit();
            // The editor's removals take effect only when Save runs, so walking All here is not
            // disturbed; the ordinal comparison keeps culture out of the prefix match.
            foreach (var key in this.preferences.All.Keys.Where(k => k.StartsWith(SecurePrefix, StringComparison.Ordinal) == secure))
                editor.Remove(key);
            this.Save(editor, synchronously);
        }

        private void Save(ISharedPreferencesEditor editor, bool synchronously)
        {
            // Commit finishes the disk write before returning; Apply updates the in-memory values
            // at once and writes to disk later.
            if (synchronously)
                editor.Commit();
            else
                editor.Apply();
        }
    }
}
