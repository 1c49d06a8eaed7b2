/*
 * Builds display version strings and a user-agent string from IAppInfo and the bootstrapped host
 * info.
 */
using System;

namespace WelbeBex.Xplat
{
    public static class IAppInfoExtensions
    {
        public static string DisplayVersion(this IAppInfo appInfo)
        {
            var version = appInfo.Version;
            // System.Version reports -1 for components that were not given, and Math.Max turns
            // those into 0: version 2.1 displays as "2.1.0".
            return $"{Math.Max(version.Major, 0)}.{Math.Max(version.Minor, 0)}.{Math.Max(version.Build, 0)}";
        }

        public static string DisplayRevision(this IAppInfo appInfo)
        {
            return $"{Math.Max(appInfo.Version.Revision, 0)}";
        }

        public static string DefaultUserAgent(this IAppInfo appInfo)
        {
            // Bootstrapper.HostInfo throws if Init has not run, so this method needs Init first.
            var hostInfo = Bootstrapper.HostInfo ?? new Generic.GenericHostInfo();
            return $"{appInfo.Name}/{appInfo.Version} ({hostInfo.DeviceDescription}; {hostInfo.OperatingSystem.Description()} {hostInfo.OperatingSystemVersion}; Screen size {hostInfo.ScreenWidthPixels}x{hostInfo.ScreenHeightPixels}, density {hostInfo.ScreenDensity:0.00})";
        }
    }
}
