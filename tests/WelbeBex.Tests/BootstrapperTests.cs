/*
 * Drives Bootstrapper through reflection on a copy of the library loaded into a new
 * AssemblyLoadContext, so the static state Init leaves behind in one test never reaches another.
 * The Host subclass lets a test choose the operating system the host info reports, and Init hands
 * it to the fresh copy through a Configuration object. Get and Init unwrap the reflection wrapper
 * so that Assert.Throws sees the exception the library itself threw. Each test has to build its
 * host object and configuration from the fresh copy's types, not from the ones this assembly was
 * compiled against.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using WelbeBex.Xplat;
using Xunit;

namespace WelbeBex.Tests
{
    /// <summary>
    /// Init runs once a process, so each test loads its own copy of the library.
    /// </summary>
    public class BootstrapperTests
    {
        public class Host : WelbeBex.Xplat.Generic.GenericHostInfo
        {
            /// <summary>
            /// Static because the test creates Host with Activator inside the new context, and it
            /// sets this field on that context's copy of the type before the instance is made.
            /// </summary>
            public static HostOS Current;

            public override HostOS OperatingSystem => Current;
        }

        /// <summary>
        /// Loads the library again, with this assembly bound to the new copy.
        /// </summary>
        private static Type FreshBootstrapper()
        {
            var context = new AssemblyLoadContext(null);
            var bootstrapper = context.LoadFromAssemblyPath(typeof(Bootstrapper).Assembly.Location).GetType("WelbeBex.Xplat.Bootstrapper");
            // Loading this test assembly into the same context makes its Host derive from the
            // fresh copy's GenericHostInfo, so a Host made there can be assigned to the fresh
            // Configuration.HostInfo.
            context.LoadFromAssemblyPath(typeof(BootstrapperTests).Assembly.Location);
            return bootstrapper;
        }

        private static object Get(Type bootstrapper, string property)
        {
            try
            {
                return bootstrapper.GetProperty(property).GetValue(null);
            }
            catch (TargetInvocationException ex)
            {
                // Rethrows the inner exception so callers see the library's own exception type
                // rather than TargetInvocationException.
                throw ex.InnerException;
            }
        }

        private static void Init(Type bootstrapper, object hostInfo = null, bool setHostInfo = true)
        {
            var configuration = Activator.CreateInstance(bootstrapper.GetNestedType("Configuration"));
            // When setHostInfo is false, HostInfo keeps the Configuration default; when it is
            // true, even a null hostInfo is written explicitly.
            if (setHostInfo)
                configuration.GetType().GetProperty("HostInfo").SetValue(configuration, hostInfo);
            try
            {
                bootstrapper.GetMethod("Init").Invoke(null, new[] { configuration });
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }

        [Fact]
        public void ReadsThrowBeforeInitAndInitRunsOnce()
        {
            var bootstrapper = FreshBootstrapper();

            Assert.Throws<InvalidOperationException>(() => Get(bootstrapper, "HostInfo"));
            Assert.Throws<InvalidOperationException>(() => Get(bootstrapper, "SettingsStore"));
            // BundledFontsBasePath can be read before Init and gives an empty string, unlike the
            // two reads above.
            Assert.Equal("", Get(bootstrapper, "BundledFontsBasePath"));

            Init(bootstrapper);
            // An explicit null host info stays null after Init, and a second Init throws.
            Assert.Null(Get(bootstrapper, "HostInfo"));
            Assert.Throws<InvalidOperationException>(() => Init(bootstrapper));
        }

        [Fact]
        public void DefaultHostInfoIsThisHost()
        {
            var bootstrapper = FreshBootstrapper();
            Init(bootstrapper, setHostInfo: false);

            var hostInfo = Get(bootstrapper, "HostInfo");
            // Without a host info, Init detects the machine running the tests, which this
            // assertion expects to be Linux.
            Assert.Equal("Linux", hostInfo.GetType().GetProperty("OperatingSystem").GetValue(hostInfo).ToString());
            Assert.Equal("WelbeBex.Xplat.XMLSettingsStore", Get(bootstrapper, "SettingsStore").GetType().FullName);
        }

        [Theory]
        [InlineData("Android", "Droid.AndroidAppInfo", "Droid.AndroidSettingsStore")]
        [InlineData("iOS", "iOS.iOSAppInfo", "Darwin.DarwinSettingsStore")]
        [InlineData("macOS", "macOS.macOSAppInfo", "Darwin.DarwinSettingsStore")]
        [InlineData("Windows", "Generic.GenericAppInfo", "Windows.WindowsSettingsStore")]
        [InlineData("Linux", "Generic.GenericAppInfo", "XMLSettingsStore")]
        public void AppInfoAndSettingsStoreFollowTheHost(string host, string appInfo, string settingsStore)
        {
            var bootstrapper = FreshBootstrapper();
            // typeof(Host) here names this context's copy, so the test assembly is looked up
            // inside the new context to get the Host type bound to the fresh library.
            var hostType = AssemblyLoadContext.GetLoadContext(bootstrapper.Assembly).Assemblies.Single((assembly) => assembly.GetName().Name == "WelbeBex.Tests").GetType(typeof(Host).FullName);
            // The field's type is the fresh copy's HostOS, so the name is parsed against that enum
            // and not the one this assembly references.
            hostType.GetField("Current").SetValue(null, Enum.Parse(bootstrapper.Assembly.GetType("WelbeBex.Xplat.HostOS"), host));
            var hostInfo = Activator.CreateInstance(hostType);

            Init(bootstrapper, hostInfo);

            Assert.Equal("WelbeBex.Xplat." + appInfo, Get(bootstrapper, "AppInfo").GetType().FullName);
            Assert.Equal("WelbeBex.Xplat." + settingsStore, Get(bootstrapper, "SettingsStore").GetType().FullName);
            // SettingsStore gives the same instance on repeated reads.
            Assert.Same(Get(bootstrapper, "SettingsStore"), Get(bootstrapper, "SettingsStore"));
        }
    }
}
