/*
 * Host information from the .NET runtime alone: the OS comes from the OperatingSystem checks, the
 * version string and machine name come from Environment, and the device identifier and screen
 * values are fixed. Every member is virtual, so a platform subclass replaces only what it can
 * measure.
 */
using System;

namespace WelbeBex.Xplat.Generic
{
    public class GenericHostInfo : IHostInfo
    {
        public virtual HostOS OperatingSystem
        {
            get
            {
                // Checked in this order and the first match wins; no match gives Unknown.
                if (System.OperatingSystem.IsAndroid())
                    return HostOS.Android;
                if (System.OperatingSystem.IsIOS())
                    return HostOS.iOS;
                if (System.OperatingSystem.IsMacOS())
                    return HostOS.macOS;
                if (System.OperatingSystem.IsWindows())
                    return HostOS.Windows;
                if (System.OperatingSystem.IsLinux())
                    return HostOS.Linux;
                return HostOS.Unknown;
            }
        }

        public virtual string OperatingSystemVersion => Environment.OSVersion.VersionString;

        public virtual string DeviceDescription => Environment.MachineName;

        public virtual string DeviceIdentifier => "unknown";

        /// <summary>
        /// Defaults: density 1 and every screen size 0.
        /// </summary>
        public virtual float ScreenDensity => 1f;

        public virtual float ScreenWidthPoints => 0f;

        public virtual float ScreenHeightPoints => 0f;

        public virtual int ScreenWidthPixels => 0;

        public virtual int ScreenHeightPixels => 0;
    }
}
