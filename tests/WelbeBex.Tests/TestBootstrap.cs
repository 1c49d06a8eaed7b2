using System;
using WelbeBex.Xplat;
using WelbeBex.Xplat.Linux;

namespace WelbeBex.Tests
{
    /// <summary>
    /// Bootstrapper.Init runs once a process: tests that need it call Ensure, which inits it on the
    /// first call with the Linux host, an app named "WelbeBexTests" and bundled fonts at the assets root.
    /// </summary>
    public static class TestBootstrap
    {
        private class AppInfo : IAppInfo
        {
            public string Name => "WelbeBexTests";

            public string DisplayName => "WelbeBex Tests";

            public Version Version => new Version(1, 2, 3, 4);
        }

        private static readonly object locker = new object();
        private static bool done;

        public static void Ensure()
        {
            lock (locker)
            {
                if (done)
                    return;
                Bootstrapper.Init(new Bootstrapper.Configuration { HostInfo = new LinuxHostInfo(), AppInfo = new AppInfo() });
                done = true;
            }
        }
    }
}
