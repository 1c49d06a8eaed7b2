/*
 * Reports Linux host details by running commands and reading system files through Shell.Execute,
 * falling back to fixed strings when a source is missing or empty. The operating system version
 * prefers lsb_release and otherwise takes the first line of /etc/issue; the device identifier
 * tries two machine-id files in turn. Screen metrics are fixed values: density 1 and zero sizes.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace WelbeBex.Xplat.Linux
{
    public class LinuxHostInfo : IHostInfo
    {
        public HostOS OperatingSystem => HostOS.Linux;

        public string OperatingSystemVersion
        {
            get
            {
                const RegexOptions options = RegexOptions.IgnoreCase | RegexOptions.Multiline;
                string v;
                try {
                    // lsb_release -d prints a line such as "Description:\tUbuntu 22.04 LTS"; the
                    // pattern below takes everything after the label and one whitespace character,
                    // giving "Ubuntu 22.04 LTS".
                    v = Shell.Execute ("lsb_release", "-d", traceOnlyLogging: true)?.Trim();
                } catch (System.ComponentModel.Win32Exception) {
                    // lsb_release is not installed.
                    v = null;
                }
                if (! string.IsNullOrEmpty (v)) {
                    v = Regex.Match (v, @"Description:[\s+](?<description>.+)\n?", options)?.Groups["description"]?.Value;
                } else {
                    // Used when lsb_release is absent or prints nothing; only the first line of
                    // /etc/issue is kept.
                    v = Shell.Execute ("cat", "/etc/issue", traceOnlyLogging: true)?.Trim().Split ('\n')?.FirstOrDefault();
                }

                return v ?? "Unknown Linux distribution";
            }
        }

        public string DeviceDescription
        {
            get
            {
                var vendor = Shell.Execute ("cat", "/sys/devices/virtual/dmi/id/sys_vendor", traceOnlyLogging: true)?.Trim() ?? "";
                var product = Shell.Execute ("cat", "/sys/devices/virtual/dmi/id/product_name", traceOnlyLogging: true)?.Trim() ?? "";
                // Trim drops the joining space when either part is empty, e.g. vendor "" and
                // product "X" give "X"; both empty gives "Unknown".
                var desc = (vendor + " " + product).Trim();
                if (string.IsNullOrEmpty (desc)) {
                    return "Unknown";
                }

                return desc;
            }
        }

        public string DeviceIdentifier
        {
            get
            {
                // The D-Bus machine-id path is tried only if /etc/machine-id comes back null or
                // empty; if both do, "unknown" is returned.
                var v = Shell.Execute ("cat", "/etc/machine-id", traceOnlyLogging: true)?.Trim() ?? "";
                if (string.IsNullOrEmpty (v)) {
                    v = Shell.Execute ("cat", "/var/lib/dbus/machine-id", traceOnlyLogging: true)?.Trim() ?? "";
                }

                if (string.IsNullOrEmpty (v)) {
                    return "unknown";
                }

                return v;
            }
        }

        public float ScreenDensity => 1f;

        public float ScreenWidthPoints => 0f;

        public float ScreenHeightPoints => 0f;

        public int ScreenWidthPixels => 0;

        public int ScreenHeightPixels => 0;
    }
}
