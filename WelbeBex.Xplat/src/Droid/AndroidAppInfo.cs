using System;
using Android.App;

namespace WelbeBex.Xplat.Droid
{
    public class AndroidAppInfo : IAppInfo
    {
        public string Name => Application.Context.PackageName;

        public string DisplayName => Application.Context.ApplicationInfo.LoadLabel(Application.Context.PackageManager);

        /// <summary>
        /// VersionName gives Major.Minor.Build (Build 0 when it has two parts) and VersionCode gives
        /// Revision.
        /// </summary>
        public Version Version
        {
            get
            {
                var info = Application.Context.PackageManager.GetPackageInfo(this.Name, 0);
                var name = new Version(info.VersionName);
                return new Version(name.Major, name.Minor, Math.Max(name.Build, 0), info.VersionCode);
            }
        }
    }
}
