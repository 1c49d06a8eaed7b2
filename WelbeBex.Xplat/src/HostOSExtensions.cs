/*
 * Maps each HostOS value to a display name, as used by DefaultUserAgent.
 */
using System;

namespace WelbeBex.Xplat
{
    public static class HostOSExtensions
    {
        public static string Description(this HostOS hostOS)
        {
            switch (hostOS)
            {
                case HostOS.Android: return "Android";
                case HostOS.iOS: return "iOS";
                case HostOS.macOS: return "macOS";
                case HostOS.Windows: return "Windows";
                case HostOS.Linux: return "Linux";
                // Any other value reports the runtime's PlatformID, for example "Unknown (Unix)".
                default: return $"Unknown ({Environment.OSVersion.Platform})";
            }
        }
    }
}
