/*
 * Serilog enricher that adds device, operating system, OS version, screen size and screen density
 * from Bootstrapper.HostInfo to every log event. Each property is built on the first event and
 * cached in its field, so host values are read once per enricher instance.
 */
using Serilog.Core;
using Serilog.Events;

namespace WelbeBex.Xplat
{
    internal class HostInfoEnricher : ILogEventEnricher
    {
        private LogEventProperty device;
        private LogEventProperty operatingSystem;
        private LogEventProperty operatingSystemVersion;
        private LogEventProperty screenSize;
        private LogEventProperty screenDensity;

        public void Enrich(LogEvent logEvent, ILogEventPropertyFactory propertyFactory)
        {
            device = device ?? propertyFactory.CreateProperty("device", Bootstrapper.HostInfo.DeviceDescription);
            operatingSystem = operatingSystem ?? propertyFactory.CreateProperty("operatingSystem", Bootstrapper.HostInfo.OperatingSystem.Description());
            operatingSystemVersion = operatingSystemVersion ?? propertyFactory.CreateProperty("operatingSystemVersion", Bootstrapper.HostInfo.OperatingSystemVersion);
            // Rendered as width by height in pixels, e.g. 1920 and 1080 give "1920x1080".
            screenSize = screenSize ?? propertyFactory.CreateProperty("screenSize", $"{Bootstrapper.HostInfo.ScreenWidthPixels}x{Bootstrapper.HostInfo.ScreenHeightPixels}");
            // Two decimals in the current culture, e.g. a density of 2 becomes "2.00".
            screenDensity = screenDensity ?? propertyFactory.CreateProperty("screenDensity", Bootstrapper.HostInfo.ScreenDensity.ToString("0.00"));

            logEvent.AddPropertyIfAbsent(device);
            logEvent.AddPropertyIfAbsent(operatingSystem);
            logEvent.AddPropertyIfAbsent(operatingSystemVersion);
            logEvent.AddPropertyIfAbsent(screenSize);
            logEvent.AddPropertyIfAbsent(screenDensity);
        }
    }
}
