/*
 * Runs a console walk-through. Bootstrapper.Init is given a LinuxHostInfo first, and then a
 * Serilog console logger is built whose template fills app and host fields from two enrichers. The
 * rest parses and edits a JSON object, writes and reads back one setting, and prints an icon
 * codepoint. Last, it puts a two-tab controller into a stub activity and answers an alert by
 * clicking one of its buttons.
 */
using System;
using Serilog;
using WelbeBex.Icons;
using WelbeBex.Xplat;
using WelbeBex.Xplat.Linux;
using WelbeBex.Xplat.UI;
using WelbeBex.Xplat.UI.Droid;

namespace Example
{
    public static class Program
    {
        public static void Main()
        {
            Bootstrapper.Init(new Bootstrapper.Configuration { HostInfo = new LinuxHostInfo() });

            Log.Logger = new LoggerConfiguration()
                .Enrich.WithAppInfo()
                .Enrich.WithHostInfo()
                .WriteTo.Console(outputTemplate: "{Message} [{appName} {appVersion} ({appRevision}) on {device}, {operatingSystem} {operatingSystemVersion}, {screenSize} @ {screenDensity}]{NewLine}")
                .CreateLogger();
            Log.Information("Example started");

            var json = JSONObject.Parse("{\"name\": \"WelbeBex\", \"parts\": 2}");
            // Reads 2 from the parsed text and stores 3, so the printed JSON has parts set to 3
            // next to the new status.
            json.SetInt("parts", json.GetInt("parts") + 1);
            json.SetString("status", "ready");
            Console.WriteLine($"JSON: {json.ToJSONString()}");

            Bootstrapper.SettingsStore.SetString("greeting", "hello", synchronously: true);
            Console.WriteLine($"Setting: greeting = {Bootstrapper.SettingsStore.GetString("greeting")}");

            // The X4 format prints the codepoint as at least four uppercase hex digits after U+.
            Console.WriteLine($"Icon: heart = U+{(int)new FontAwesome4().CodepointForName("heart"):X4}");

            var activity = new Android.App.Activity();
            var tabBarController = new XTabBarController(activity)
            {
                Controllers = new IViewController[]
                {
                    new XViewController(activity) { Title = "Home" },
                    new XViewController(activity) { Title = "Settings" },
                },
            };
            activity.SetContentController(tabBarController);
            Console.WriteLine($"Tabs: {tabBarController.Controllers.Length}, selected: {tabBarController.SelectedController.Title}");

            var closed = new Alert().WithTitle("Save changes?").WithPrimaryButton("Save").WithSecondaryButton("Discard").OpenAsync(activity);
            var content = (Android.Views.ViewGroup)activity.FindViewById(Android.Resource.Id.Content);
            // Clicks the second XTextButton found under the content frame, which decides the
            // button number printed next.
            content.FindDescendants<XTextButton>()[1].PerformClick();
            Console.WriteLine($"Alert closed with button {closed.Result}");
        }
    }
}
