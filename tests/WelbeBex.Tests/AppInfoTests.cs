/*
 * Checks that AndroidAppInfo takes its name, display name and version from the process-wide
 * Application.Context, with the version code as the last version part.
 */
using System;
using Android.App;
using WelbeBex.Xplat.Droid;
using Xunit;

namespace WelbeBex.Tests
{
    /// <summary>
    /// Tests in one xUnit collection never run in parallel, and this test writes to the shared
    /// Application.Context.
    /// </summary>
    [Collection("Bootstrapper")]
    public class AppInfoTests
    {
        [Theory]
        [InlineData("2.5.7", 42, "2.5.7.42")]
        [InlineData("3.1", 9, "3.1.0.9")]
        public void AndroidAppInfoReadsTheAppContext(string versionName, int versionCode, string version)
        {
            var context = Application.Context;
            context.PackageName = "com.example.app";
            context.ApplicationInfo.Label = "Example";
            context.PackageManager.PackageInfo.VersionName = versionName;
            context.PackageManager.PackageInfo.VersionCode = versionCode;

            var info = new AndroidAppInfo();

            Assert.Equal("com.example.app", info.Name);
            Assert.Equal("Example", info.DisplayName);
            // The version code becomes the fourth part, and a missing third part becomes 0: "3.1"
            // with code 9 gives 3.1.0.9.
            Assert.Equal(new Version(version), info.Version);
        }
    }
}
