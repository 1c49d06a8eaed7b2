/*
 * Holds the process-wide host info, app info, settings store and bundled asset paths, set once by
 * Init and read through locked static properties. Init copies a Configuration whose defaults are
 * the current field values, so unset properties keep a generic host info, a null app info and
 * settings store, and empty paths. After Init, AppInfo and SettingsStore are created on first read
 * from the host operating system when they are still null. Reading HostInfo, AppInfo or
 * SettingsStore before Init throws.
 */
using System;
using WelbeBex.Xplat.Darwin;
using WelbeBex.Xplat.Droid;
using WelbeBex.Xplat.Generic;
using WelbeBex.Xplat.iOS;
using WelbeBex.Xplat.macOS;
using WelbeBex.Xplat.Windows;

namespace WelbeBex.Xplat
{
    public static class Bootstrapper
    {
        #region - Public API (Static) -

        public static void Init(Configuration configuration)
        {
            lock (locker)
            {
                // A second call throws even when it comes from another thread, because the check
                // and the flag change happen under the same lock.
                if (inited)
                    throw new InvalidOperationException("Bootstrapper.Init() can only be called once.");
                inited = true;

                hostInfo = configuration.HostInfo;
                appInfo = configuration.AppInfo;
                settingsStore = configuration.SettingsStore;
                bundledImagesBasePath = configuration.BundledImagesBasePath;
                bundledFontsBasePath = configuration.BundledFontsBasePath;
            }
        }

        public static IHostInfo HostInfo
        {
            get
            {
                lock (locker)
                {
                    CheckNotInited();

                    return hostInfo;
                }
            }
        }

        public static IAppInfo AppInfo
        {
            get
            {
                lock (locker)
                {
                    CheckNotInited();

                    if (appInfo == null)
                    {
                        // The HostInfo getter takes the same lock again; C# locks are re-entrant
                        // on one thread, so this nested read does not deadlock. The created
                        // instance is kept in the field, so later reads skip the switch.
                        switch (HostInfo.OperatingSystem)
                        {
                            case HostOS.Android: appInfo = new AndroidAppInfo(); break;
                            case HostOS.iOS: appInfo = new iOSAppInfo(); break;
                            case HostOS.macOS: appInfo = new macOSAppInfo(); break;
                            default: appInfo = new GenericAppInfo(); break;
                        }
                    }
                    return appInfo;
                }
            }
        }

        public static ISettingsStore SettingsStore
        {
            get
            {
                lock (locker)
                {
                    CheckNotInited();

                    if (settingsStore == null)
                    {
                        switch (HostInfo.OperatingSystem)
                        {
                            case HostOS.Android: settingsStore = new AndroidSettingsStore(); break;
                            case HostOS.iOS:
                            // iOS and macOS share one store, and Linux and unknown systems fall
                            // back to the XML store.
                            case HostOS.macOS: settingsStore = new DarwinSettingsStore(); break;
                            case HostOS.Windows: settingsStore = new WindowsSettingsStore(); break;
                            default: settingsStore = new XMLSettingsStore(); break;
                        }
                    }
                    return settingsStore;
                }
            }
        }

        /// <summary>
        /// Unlike the properties above, the two paths are neither locked nor checked, so before
        /// Init they return empty strings.
        /// </summary>
        public static string BundledImagesBasePath => bundledImagesBasePath;

        public static string BundledFontsBasePath => bundledFontsBasePath;

        #endregion

        #region - Non-Public API -

        private static readonly object locker = new object();
        private static bool inited;
        private static IHostInfo hostInfo = new GenericHostInfo();
        private static IAppInfo appInfo = null;
        private static ISettingsStore settingsStore = null;
        private static string bundledImagesBasePath = "";
        private static string bundledFontsBasePath = "";

        /// <summary>
        /// Passes only once Init has run; otherwise it throws.
        /// </summary>
        private static void CheckNotInited()
        {
            if (!inited)
                throw new InvalidOperationException("Bootstrapper.Init() must be called before accessing any properties.");
        }

        #endregion

        public class Configuration
        {
            /// <summary>
            /// The initializers read the Bootstrapper fields when the Configuration is constructed,
            /// so one made before Init starts from the built-in defaults.
            /// </summary>
            public IHostInfo HostInfo { get; set; } = Bootstrapper.hostInfo;
            public IAppInfo AppInfo { get; set; } = Bootstrapper.appInfo;
            public ISettingsStore SettingsStore { get; set; } = Bootstrapper.settingsStore;
            public string BundledImagesBasePath { get; set; } = Bootstrapper.bundledImagesBasePath;
            public string BundledFontsBasePath { get; set; } = Bootstrapper.bundledFontsBasePath;
        }
    }
}
