/*
 * Stores typed settings as setting elements, each keyed by a key attribute, under one settings
 * root. Secure values go in the same file under a prefixed key. Getters read the tree, which loads
 * on first use. Every setter, remove and clear edits the tree and then writes the whole file,
 * either inline or from a new thread. Find, Set, RemoveAll and Write share one lock, so a
 * background write waits for an edit in progress and sees the tree after it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;

namespace WelbeBex.Xplat
{
    /// <summary>
    /// Keeps the settings in settings.xml in the app's folder under the user's application data,
    /// read at first use. Every change is saved; saves that do not run synchronously run on their
    /// own foreground thread, one at a time, so the process does not exit before they end.
    /// </summary>
    public class XMLSettingsStore : ISettingsStore
    {
        /// <summary>
        /// The secure methods prepend this to keys, and RemoveAll splits keys into two groups by
        /// whether they start with it.
        /// </summary>
        private const string SecurePrefix = "~!~!~!~";

        private readonly object locker = new object();
        private string path;
        /// <summary>
        /// Null until the Root getter first runs. Write uses this field and path directly; Set and
        /// RemoveAll have already filled them by reading Root.
        /// </summary>
        private XElement root;

        public string GetString(string key, string defaultValue = null)
        {
            // A missing key gives a null attribute, and the explicit XAttribute-to-string
            // conversion returns null for it, so the default is used.
            return (string)this.Value(key) ?? defaultValue;
        }

        public void SetString(string key, string value, bool synchronously = false)
        {
            this.Set(key, value, synchronously);
        }

        public string GetSecureString(string key, string defaultValue = null)
        {
            return this.GetString(SecurePrefix + key, defaultValue);
        }

        public void SetSecureString(string key, string value)
        {
            // Always saves in the background; secure strings have no synchronous option.
            this.SetString(SecurePrefix + key, value);
        }

        public bool? GetBool(string key, bool? defaultValue = null)
        {
            return (bool?)this.Value(key) ?? defaultValue;
        }

        public void SetBool(string key, bool? value, bool synchronously = false)
        {
            this.Set(key, value, synchronously);
        }

        public int? GetInt(string key, int? defaultValue = null)
        {
            // Nullable casts return null for a missing attribute and otherwise parse the text, so
            // a stored value such as "abc" throws FormatException.
            return (int?)this.Value(key) ?? defaultValue;
        }

        public void SetInt(string key, int? value, bool synchronously = false)
        {
            this.Set(key, value, synchronously);
        }

        public long? GetLong(string key, long? defaultValue = null)
        {
            return (long?)this.Value(key) ?? defaultValue;
        }

        public void SetLong(string key, long? value, bool synchronously = false)
        {
            this.Set(key, value, synchronously);
        }

        public float? GetFloat(string key, float? defaultValue = null)
        {
            return (float?)this.Value(key) ?? defaultValue;
        }

        public void SetFloat(string key, float? value, bool synchronously = false)
        {
            this.Set(key, value, synchronously);
        }

        public double? GetDouble(string key, double? defaultValue = null)
        {
            return (double?)this.Value(key) ?? defaultValue;
        }

        public void SetDouble(string key, double? value, bool synchronously = false)
        {
            this.Set(key, value, synchronously);
        }

        public string[] GetStringArray(string key, string[] defaultValue = null)
        {
            // Each item's value attribute becomes one entry, in stored order. A key saved as a
            // plain value has no child elements, so it gives an empty array, not the default.
            return this.Find(key)?.Elements().Select(e => (string)e.Attribute("value")).ToArray() ?? defaultValue;
        }

        public void SetStringArray(string key, string[] value, bool synchronously = false)
        {
            // A null array gives a null sequence, which Set treats as removal. A null entry makes
            // the XAttribute constructor throw.
            this.Set(key, value?.Select(v => new XElement("item", new XAttribute("value", v))), synchronously);
        }

        public bool Contains(string key)
        {
            return this.Find(key) != null;
        }

        public void Remove(string key, bool synchronously = false)
        {
            // Takes the removal path of Set, which still writes the file even when the key was
            // absent.
            this.Set(key, null, synchronously);
        }

        public void RemoveSecureString(string key)
        {
            this.Remove(SecurePrefix + key);
        }

        public void Clear(bool synchronously = false)
        {
            // Secure strings are kept; only keys without the prefix are removed.
            this.RemoveAll(false, synchronously);
        }

        public void ClearSecureStrings()
        {
            this.RemoveAll(true, false);
        }

        /// <summary>
        /// Loads the file on first use; a missing file gives an empty store.
        /// </summary>
        private XElement Root
        {
            get
            {
                if (this.root == null)
                {
                    // DoNotVerify returns the path without checking that the folder exists; Write
                    // creates it.
                    var folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify);
                    this.path = Path.Combine(folder, Bootstrapper.AppInfo.Name, "settings.xml");
                    // A file that exists but holds invalid XML makes XElement.Load throw here, on
                    // whichever call reads first.
                    this.root = File.Exists(this.path) ? XElement.Load(this.path) : new XElement("settings");
                }
                return this.root;
            }
        }

        private XElement Find(string key)
        {
            // The first element with a matching key wins. Set removes the old element before
            // adding, so each key appears once.
            lock (this.locker)
                return this.Root.Elements().FirstOrDefault(e => (string)e.Attribute("key") == key);
        }

        /// <summary>
        /// Values are kept in attributes, which keep their whitespace and line breaks.
        /// </summary>
        private XAttribute Value(string key)
        {
            return this.Find(key)?.Attribute("value");
        }

        /// <summary>
        /// A null value removes the key; string arrays come as their item elements.
        /// </summary>
        private void Set(string key, object value, bool synchronously)
        {
            lock (this.locker)
            {
                this.Find(key)?.Remove();
                if (value != null)
                    this.Root.Add(new XElement("setting", new XAttribute("key", key), value is IEnumerable<XElement> ? value : new XAttribute("value", value)));
                this.Save(synchronously);
            }
        }

        private void RemoveAll(bool secure, bool synchronously)
        {
            lock (this.locker)
            {
                this.Root.Elements().Where(e => ((string)e.Attribute("key")).StartsWith(SecurePrefix, StringComparison.Ordinal) == secure).Remove();
                this.Save(synchronously);
            }
        }

        private void Save(bool synchronously)
        {
            if (synchronously)
                this.Write();
            else
                new Thread(this.Write).Start();
        }

        private void Write()
        {
            lock (this.locker)
            {
                // Creates the app folder on the first write, since the path may point to a folder
                // that does not exist yet.
                Directory.CreateDirectory(Path.GetDirectoryName(this.path));
                this.root.Save(this.path);
            }
        }
    }
}
