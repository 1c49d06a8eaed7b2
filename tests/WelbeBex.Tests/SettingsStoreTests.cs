/*
 * Runs the same cases against XMLSettingsStore and AndroidSettingsStore through ISettingsStore:
 * round trips of each value type, removal by null, defaults for missing keys, and the split
 * between plain and secure strings. The constructor points each test at fresh storage by setting a
 * new XDG_CONFIG_HOME folder and a new package name. The static constructor wipes the settings
 * root once per run.
 */
using System;
using System.IO;
using Android.App;
using WelbeBex.Xplat;
using WelbeBex.Xplat.Droid;
using Xunit;

namespace WelbeBex.Tests
{
    /// <summary>
    /// Each test gets its own settings: XDG_CONFIG_HOME (the application-data folder on Linux) and
    /// the Android package name are set anew. The folders stay under the test output, because
    /// background saves may still be running when a test ends.
    /// </summary>
    [Collection("Bootstrapper")]
    public class SettingsStoreTests : IDisposable
    {
        private static readonly string root = Path.Combine(AppContext.BaseDirectory, "settings");
        /// <summary>
        /// Kept per instance so that Dispose restores whatever the variable held before this test.
        /// </summary>
        private readonly string oldConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

        static SettingsStoreTests()
        {
            // Runs once, before the class is first used, so folders from earlier runs are removed
            // while this run's folders stay in place.
            if (Directory.Exists(root))
                Directory.Delete(root, true);
        }

        public SettingsStoreTests()
        {
            TestBootstrap.Ensure();
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(root, Guid.NewGuid().ToString("N")));
            Application.Context.PackageName = "tests." + Guid.NewGuid().ToString("N");
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", this.oldConfigHome);
        }

        private static ISettingsStore Create(string kind)
        {
            // Any kind other than "XML" gives the Android store.
            return kind == "XML" ? new XMLSettingsStore() : new AndroidSettingsStore();
        }

        [Theory]
        [InlineData("XML")]
        [InlineData("Android")]
        public void ValuesRoundTripAndSynchronousSavesReachANewStore(string kind)
        {
            var store = Create(kind);
            // The values cover edge cases: whitespace with CR LF and a tab, false, a negative
            // number, long.MaxValue, 1.1f and 0.1 + 0.2 (neither exact in binary, so equality
            // checks full precision), and array items holding a space, a comma and quotes.
            store.SetString("s", " te\r\nxt\t", true);
            store.SetBool("b", false, true);
            store.SetInt("i", -7, true);
            store.SetLong("l", long.MaxValue, true);
            store.SetFloat("f", 1.1f, true);
            store.SetDouble("d", 0.1 + 0.2, true);
            store.SetStringArray("a", new[] { "z", " ", "a, \"b\"" }, true);

            // The second pass reads through a new store over the same storage, so the saves made
            // with true must already be there.
            foreach (var s in new[] { store, Create(kind) })
            {
                Assert.Equal(" te\r\nxt\t", s.GetString("s"));
                // The default is true, so reading false proves the stored value was returned.
                Assert.False(s.GetBool("b", true));
                Assert.Equal(-7, s.GetInt("i"));
                Assert.Equal(long.MaxValue, s.GetLong("l"));
                Assert.Equal(1.1f, s.GetFloat("f"));
                Assert.Equal(0.1 + 0.2, s.GetDouble("d"));
                Assert.Equal(new[] { "z", " ", "a, \"b\"" }, s.GetStringArray("a"));
            }
        }

        [Theory]
        [InlineData("XML")]
        [InlineData("Android")]
        public void NullRemovesAndMissingGivesTheDefault(string kind)
        {
            var store = Create(kind);
            store.SetInt("i", 5);
            store.SetStringArray("a", new[] { "x" });
            store.SetString("s", "x");

            // Setting null removes the key, as Remove does, so Contains is false and each getter
            // returns the default it is passed.
            store.SetInt("i", null);
            store.SetStringArray("a", null);
            store.Remove("s");

            Assert.False(store.Contains("i"));
            Assert.Equal(9, store.GetInt("i", 9));
            Assert.Equal(new[] { "d" }, store.GetStringArray("a", new[] { "d" }));
            // A missing string with no default gives null.
            Assert.Null(store.GetString("s"));
            Assert.Equal(2.5, store.GetDouble("missing", 2.5));
        }

        [Theory]
        [InlineData("XML")]
        [InlineData("Android")]
        public void ClearKeepsSecureStringsAndClearSecureStringsRemovesOnlyThem(string kind)
        {
            var store = Create(kind);
            store.SetString("k", "plain");
            // The same key "k" holds a plain and a secure value independently.
            store.SetSecureString("k", "secret");
            store.SetSecureString("r", "gone");
            store.RemoveSecureString("r");

            Assert.Equal("plain", store.GetString("k"));
            Assert.Equal("secret", store.GetSecureString("k"));
            Assert.Null(store.GetSecureString("r"));

            // Clear removes the plain keys but leaves the secure strings, while ClearSecureStrings
            // removes only the secure ones.
            store.Clear();
            Assert.False(store.Contains("k"));
            Assert.Equal("secret", store.GetSecureString("k"));

            store.SetString("k", "plain");
            store.ClearSecureStrings();
            Assert.Null(store.GetSecureString("k"));
            Assert.Equal("plain", store.GetString("k"));
        }
    }
}
