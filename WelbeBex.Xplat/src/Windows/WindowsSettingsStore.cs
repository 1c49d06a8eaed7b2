/*
 * Windows ISettingsStore whose every method throws PlatformNotSupportedException before looking at
 * its arguments, so no setting can be read, written or removed through it. Default values are
 * never returned and the synchronously flags have no effect.
 */
using System;

namespace WelbeBex.Xplat.Windows
{
    public class WindowsSettingsStore : ISettingsStore
    {
        private const string SecurePrefix = "~!~!~!~";

        /// <summary>
        /// Throws even when a defaultValue is given, rather than returning it.
        /// </summary>
        public string GetString(string key, string defaultValue = null)
        {
            throw new PlatformNotSupportedException();
        }

        public void SetString(string key, string value, bool synchronously = false)
        {
            throw new PlatformNotSupportedException();
        }

        /// <summary>
        /// Secure values are not supported either; the call throws like the plain getters.
        /// </summary>
        public string GetSecureString(string key, string defaultValue = null)
        {
            throw new PlatformNotSupportedException();
        }

        public void SetSecureString(string key, string value)
        {
            throw new PlatformNotSupportedException();
        }

        /// <summary>
        /// Nullable getters throw instead of returning null or the default.
        /// </summary>
        public bool? GetBool(string key, bool? defaultValue = null)
        {
            throw new PlatformNotSupportedException();
        }

        public void SetBool(string key, bool? value, bool synchronously = false)
        {
            throw new PlatformNotSupportedException();
        }

        public int? GetInt(string key, int? defaultValue = null)
        {
            throw new PlatformNotSupportedException();
        }

        public void SetInt(string key, int? value, bool synchronously = false)
        {
            throw new PlatformNotSupportedException();
        }

        public long? GetLong(string key, long? defaultValue = null)
        {
            throw new PlatformNotSupportedException();
        }

        public void SetLong(string key, long? value, bool synchronously = false)
        {
            throw new PlatformNotSupportedException();
        }

        public float? GetFloat(string key, float? defaultValue = null)
        {
            throw new PlatformNotSupportedException();
        }

        public void SetFloat(string key, float? value, bool synchronously = false)
        {
            throw new PlatformNotSupportedException();
        }

        public double? GetDouble(string key, double? defaultValue = null)
        {
            throw new PlatformNotSupportedException();
        }

        public void SetDouble(string key, double? value, bool synchronously = false)
        {
            throw new PlatformNotSupportedException();
        }

        /// <summary>
        /// Array values are not stored; the default array is not returned.
        /// </summary>
        public string[] GetStringArray(string key, string[] defaultValue = null)
        {
            throw new PlatformNotSupportedException();
        }

        public void SetStringArray(string key, string[] value, bool synchronously = false)
        {
            throw new PlatformNotSupportedException();
        }

        /// <summary>
        /// Probing for a key throws rather than returning false, so it cannot serve as a check
        /// before reading.
        /// </summary>
        public bool Contains(string key)
        {
            throw new PlatformNotSupportedException();
        }

        /// <summary>
        /// Removing a key throws even when nothing is stored.
        /// </summary>
        public void Remove(string key, bool synchronously = false)
        {
            throw new PlatformNotSupportedException();
        }

        public void RemoveSecureString(string key)
        {
            throw new PlatformNotSupportedException();
        }

        /// <summary>
        /// Clear throws too, so a reset routine calling it stops here unless it catches the
        /// exception.
        /// </summary>
        public void Clear(bool synchronously = false)
        {
            throw new PlatformNotSupportedException();
        }

        /// <summary>
        /// Clearing secure strings also throws.
        /// </summary>
        public void ClearSecureStrings()
        {
            throw new PlatformNotSupportedException();
        }
    }
}
