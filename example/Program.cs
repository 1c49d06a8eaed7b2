using System;
using Serilog;
using WelbeBex.Icons;
using WelbeBex.Xplat;
using WelbeBex.Xplat.Linux;

namespace Example
{
    public static class Program
    {
        public static void Main()
        {
            Bootstrapper.Init(new Bootstrapper.Configuration { HostInfo = new LinuxHostInfo() });

            var logger = new LoggerConfiguration()
                .Enrich.WithAppInfo()
                .Enrich.WithHostInfo()
                .WriteTo.Console(outputTemplate: "{Message} [{appName} {appVersion} ({appRevision}) on {device}, {operatingSystem} {operatingSystemVersion}, {screenSize} @ {screenDensity}]{NewLine}")
                .CreateLogger();
            logger.Information("Example started");

            var json = JSONObject.Parse("{\"name\": \"WelbeBex\", \"parts\": 2}");
            json.SetInt("parts", json.GetInt("parts") + 1);
            json.SetString("status", "ready");
            Console.WriteLine($"JSON: {json.ToJSONString()}");

            Bootstrapper.SettingsStore.SetString("greeting", "hello", synchronously: true);
            Console.WriteLine($"Setting: greeting = {Bootstrapper.SettingsStore.GetString("greeting")}");

            Console.WriteLine($"Icon: heart = U+{(int)new FontAwesome4().CodepointForName("heart"):X4}");
        }
    }
}
