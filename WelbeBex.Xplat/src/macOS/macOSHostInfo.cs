/*
 * Reports macOS host details by overriding the Darwin base: the version comes from sw_vers, the
 * model and hardware UUID are parsed from system_profiler's hardware report, and main-display
 * metrics are read through CoreGraphics calls. The profiler report is fetched lazily under a lock
 * and cached, so the description and identifier getters share one run. Each screen getter copies
 * the main display's current mode, reads one value and releases it, so results follow resolution
 * changes between calls. Density divides pixels by points.
 */
using System;
using System.Text.RegularExpressions;

namespace WelbeBex.Xplat.macOS
{
    public class macOSHostInfo : Xplat.Darwin.DarwinHostInfo, IHostInfo
    {
        #region CoreGraphics Interop

        /// <summary>
        /// Every CoreGraphics import below loads its function from this framework binary.
        /// </summary>
        const string CoreGraphicsFramework = "/System/Library/Frameworks/CoreGraphics.framework/CoreGraphics";

// typedef uint32_t CGDirectDisplayID;
// extern CGDirectDisplayID CGMainDisplayID(void);
        [System.Runtime.InteropServices.DllImport(CoreGraphicsFramework, EntryPoint="CGMainDisplayID")]
        static extern uint CGMainDisplayID();

// extern CGDisplayModeRef __nullable CGDisplayCopyDisplayMode(CGDirectDisplayID display);
        [System.Runtime.InteropServices.DllImport(CoreGraphicsFramework, EntryPoint="CGDisplayCopyDisplayMode")]
        static extern IntPtr CGDisplayCopyDisplayMode(uint displayID);

// extern void CGDisplayModeRelease(CGDisplayModeRef mode);
        [System.Runtime.InteropServices.DllImport(CoreGraphicsFramework, EntryPoint="CGDisplayModeRelease")]
        static extern void CGDisplayModeRelease(IntPtr mode);

// extern size_t CGDisplayModeGetWidth(CGDisplayModeRef mode);
        [System.Runtime.InteropServices.DllImport(CoreGraphicsFramework, EntryPoint="CGDisplayModeGetWidth")]
        static extern nuint CGDisplayModeGetWidth(IntPtr mode);

// extern size_t CGDisplayModeGetHeight(CGDisplayModeRef mode);
        [System.Runtime.InteropServices.DllImport(CoreGraphicsFramework, EntryPoint="CGDisplayModeGetHeight")]
        static extern nuint CGDisplayModeGetHeight(IntPtr mode);

// extern size_t CGDisplayModeGetPixelWidth(CGDisplayModeRef mode);
        [System.Runtime.InteropServices.DllImport(CoreGraphicsFramework, EntryPoint="CGDisplayModeGetPixelWidth")]
        static extern nuint CGDisplayModeGetPixelWidth(IntPtr mode);

// extern size_t CGDisplayModeGetPixelHeight(CGDisplayModeRef mode);
        [System.Runtime.InteropServices.DllImport(CoreGraphicsFramework, EntryPoint="CGDisplayModeGetPixelHeight")]
        static extern nuint CGDisplayModeGetPixelHeight(IntPtr mode);

        #endregion

        /// <summary>
        /// Serialises the lazy fetch so that concurrent first reads start system_profiler only
        /// once.
        /// </summary>
        readonly object hardwareDataTypeProfileLock = new object();

        /// <summary>
        /// Stays null until a fetch succeeds; a null result leaves it null, so the next read runs
        /// the command again.
        /// </summary>
        string hardwareDataTypeProfile;

        public macOSHostInfo()
        {
        }

        public override HostOS OperatingSystem => HostOS.macOS;

        public override string OperatingSystemVersion => Shell.Execute ("sw_vers", "-productVersion");

        public override string DeviceDescription
        {
            get
            {
                // https://support.apple.com/en-gb/HT201517
                string modelName = null;
                // Empty or missing profiler output, or output without a model line, falls back to
                // the base description.
                if (! string.IsNullOrEmpty (HardwareDataTypeProfile)) {
                    const RegexOptions options = RegexOptions.IgnoreCase | RegexOptions.Multiline;
                    // Captures the rest of the line after the label and one separator character,
                    // e.g. "Model Identifier: MacBookPro18,3" gives "MacBookPro18,3".
                    var match = Regex.Match (HardwareDataTypeProfile, @"Model Identifier:[\s+](?<device>.+)", options);
                    modelName = match.Success ? match.Groups["device"].Value : null;
                }

                return modelName ?? base.DeviceDescription;
            }
        }

        public override string DeviceIdentifier
        {
            get
            {
                string serial = null;
                if (! string.IsNullOrEmpty (HardwareDataTypeProfile)) {
                    const RegexOptions options = RegexOptions.IgnoreCase | RegexOptions.Multiline;
                    // Captures the rest of the line after the "Hardware UUID:" label and one
                    // separator character.
                    var match = Regex.Match (HardwareDataTypeProfile, @"Hardware UUID:[\s+](?<uuid>.+)", options);
                    serial = match.Success ? match.Groups["uuid"].Value : null;
                }

                // Falls back to "unknown" when profiler output is empty or has no UUID line.
                return serial ?? "unknown";
            }
        }

        public override float ScreenDensity
        {
            get
            {
                // Float division, e.g. 2880×1800 pixels over 1440×900 points gives 2 and 2, so the
                // density is 2; the larger ratio wins if they differ. A zero point size gives
                // infinity or NaN rather than an exception, and each getter here queries the
                // display separately.
                var density1 = ScreenWidthPixels  / ScreenWidthPoints;
                var density2 = ScreenHeightPixels / ScreenHeightPoints;
                return Math.Max (density1, density2);
            }
        }

        public override float ScreenWidthPoints
        {
            get
            {
                // These width and height functions report the mode's size in points, while the
                // PixelWidth and PixelHeight variants report pixels.
                var mode = CGDisplayCopyDisplayMode (CGMainDisplayID ());
                var width = (float) CGDisplayModeGetWidth (mode);
                // A mode obtained through a Copy function is owned by the caller, so it is
                // released right after reading to avoid leaking one per call.
                CGDisplayModeRelease (mode);

                return width;
            }
        }

        public override float ScreenHeightPoints
        {
            get
            {
                var mode = CGDisplayCopyDisplayMode (CGMainDisplayID ());
                var height = (float) CGDisplayModeGetHeight (mode);
                CGDisplayModeRelease (mode);

                return height;
            }
        }

        public override int ScreenWidthPixels
        {
            get
            {
                var mode = CGDisplayCopyDisplayMode (CGMainDisplayID ());
                var width = (int) CGDisplayModeGetPixelWidth (mode);
                CGDisplayModeRelease (mode);

                return width;
            }
        }

        public override int ScreenHeightPixels
        {
            get
            {
                var mode = CGDisplayCopyDisplayMode (CGMainDisplayID ());
                var height = (int) CGDisplayModeGetPixelHeight (mode);
                CGDisplayModeRelease (mode);

                return height;
            }
        }

        string HardwareDataTypeProfile
        {
            get
            {
                lock (hardwareDataTypeProfileLock) {
                    if (hardwareDataTypeProfile == null) {
                        // The command is given five seconds, and the output is trimmed before it
                        // is cached.
                        hardwareDataTypeProfile = Shell.Execute ("system_profiler", "SPHardwareDataType",
                            TimeSpan.FromSeconds (5.0))?.Trim();
                    }

                    return hardwareDataTypeProfile;
                }
            }
        }
    }
}
