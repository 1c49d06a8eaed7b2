/*
 * Windows IHostInfo that computes each value once, on first read, through a thread-safe Lazy. OS
 * version and device model come from wmic output parsed by GetWMIProperty, the device identifier
 * from the MachineGuid registry value, and screen pixels from GetSystemMetrics. Density is fixed
 * at 1, so point sizes equal pixel sizes.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace WelbeBex.Xplat.Windows
{
    public class WindowsHostInfo : IHostInfo
    {
        public HostOS OperatingSystem => HostOS.Windows;
        public string OperatingSystemVersion => operatingSystemVersion.Value;
        public string DeviceDescription => deviceDescription.Value;
        public string DeviceIdentifier => deviceIdentifier.Value;
        public float ScreenDensity => screenDensity.Value;
        /// <summary>
        /// Pixels divided by density, e.g. 1920 / 1.0 = 1920 points.
        /// </summary>
        public float ScreenWidthPoints => ScreenWidthPixels / ScreenDensity;
        public float ScreenHeightPoints => ScreenHeightPixels / ScreenDensity;
        public int ScreenWidthPixels => screenWidthPixels.Value;
        public int ScreenHeightPixels => screenHeightPixels.Value;

        private enum DeviceCap
        {
            VERTRES = 10,
            DESKTOPVERTRES = 117,
        }

        private readonly Lazy<string> operatingSystemVersion = new Lazy<string>(InitOperatingSystemVersion, true);
        private readonly Lazy<string> deviceDescription = new Lazy<string>(InitDeviceDescription, true);
        private readonly Lazy<string> deviceIdentifier = new Lazy<string>(InitDeviceIdentifier, true);
        private readonly Lazy<float> screenDensity = new Lazy<float>(InitScreenDensity, true);
        private readonly Lazy<int> screenWidthPixels = new Lazy<int>(InitScreenWidth, true);
        private readonly Lazy<int> screenHeightPixels = new Lazy<int>(InitScreenHeight, true);

        private static string InitOperatingSystemVersion()
        {
            // Falls back to "Unknown" when wmic gives no usable value.
            return GetWMIProperty("os", "version") ?? "Unknown";
        }

        private static string InitDeviceDescription()
        {
            return GetWMIProperty("computersystem", "model") ?? "Unknown device";
        }

        private static string InitDeviceIdentifier()
        {
            using (var cryptographyKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Cryptography"))
            {
                if (cryptographyKey != null)
                {
                    Console.WriteLine(cryptographyKey.GetValue("MachineGuid"));
                    // Null when the registry key is missing or the value is not a string.
                    return cryptographyKey.GetValue("MachineGuid") as string;
                }
            }

            return null;
        }

        private static float InitScreenDensity()
        {
            return 1.0f;
        }

        private static int InitScreenWidth()
        {
            try
            {
                return GetSystemMetrics(0);
            }
            catch
            {
                // ignored
            }

            // Any exception from the native call gives 0; the height follows the same path.
            return 0;
        }

        private static int InitScreenHeight()
        {
            try
            {
                return GetSystemMetrics(1);
            }
            catch
            {
            }

            return 0;
        }

        private static string GetWMIProperty(string alias, string property)
        {
            try
            {
                // Asks wmic for one property in key=value list form, with a five-second limit.
                var output = Shell.Execute("wmic", $"{alias} get {property} /format:list", TimeSpan.FromSeconds(5), true);

                var lines = output.Split('\n');
                foreach (var line in lines)
                {
                    // Case-insensitive prefix match, so a line starting "Version=" matches
                    // "version".
                    if (line.StartsWith(property, StringComparison.OrdinalIgnoreCase))
                    {
                        // Example: "Model=ABC" splits into two parts and trims to ABC; a value
                        // containing '=' gives more parts and "Model=" gives one, so such lines
                        // are skipped.
                        var keyValue = line.Split(new[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                        if (keyValue.Length == 2)
                        {
                            var value = keyValue[1].Trim();
                            if (value == "")
                                value = null;

                            return value;
                        }
                    }
                }
            }
            catch (Win32Exception)
            {
            }

            // Reached when no line matched, matching lines were malformed, or a Win32Exception was
            // caught; other exceptions leave the method.
            return null;
        }

        [DllImport("user32.dll")]
        private static extern int GetSystemMetrics(int nIndex);

        [DllImport("gdi32.dll")]
        private static extern int GetDeviceCaps(IntPtr hdc, int nIndex);
    }
}
