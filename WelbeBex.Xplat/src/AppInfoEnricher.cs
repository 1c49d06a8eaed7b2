/*
 * Serilog enricher that adds the app's name, version and revision from Bootstrapper.AppInfo to
 * every log event, building each property once and reusing it.
 */
using Serilog.Core;
using Serilog.Events;

namespace WelbeBex.Xplat
{
    internal class AppInfoEnricher : ILogEventEnricher
    {
        private LogEventProperty appName;
        private LogEventProperty appVersion;
        private LogEventProperty appRevision;

        public void Enrich(LogEvent logEvent, ILogEventPropertyFactory propertyFactory)
        {
            appName = appName ?? propertyFactory.CreateProperty("appName", Bootstrapper.AppInfo.DisplayName);
            appVersion = appVersion ?? propertyFactory.CreateProperty("appVersion", Bootstrapper.AppInfo.DisplayVersion());
            appRevision = appRevision ?? propertyFactory.CreateProperty("appRevision", Bootstrapper.AppInfo.DisplayRevision());

            // An event already carrying one of these names keeps its own value.
            logEvent.AddPropertyIfAbsent(appName);
            logEvent.AddPropertyIfAbsent(appVersion);
            logEvent.AddPropertyIfAbsent(appRevision);
        }
    }
}
