/*
 * Adds Enrich.WithAppInfo() and Enrich.WithHostInfo() shortcuts that register AppInfoEnricher and
 * HostInfoEnricher on a Serilog configuration; Serilog builds each enricher with its parameterless
 * constructor.
 */
using Serilog;
using Serilog.Configuration;
using WelbeBex.Xplat;

namespace Serilog
{
    public static class SerilogExtensions
    {
        public static LoggerConfiguration WithAppInfo(this LoggerEnrichmentConfiguration configuration)
            => configuration.With<AppInfoEnricher>();

        public static LoggerConfiguration WithHostInfo(this LoggerEnrichmentConfiguration configuration)
            => configuration.With<HostInfoEnricher>();
    }
}
