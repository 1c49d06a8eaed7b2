// Stand-in for Android's package manager: the app's label and package info as a test or the example sets them.
namespace Android.Content.PM
{
    public enum PackageInfoFlags
    {
    }

    public class ApplicationInfo : Java.Lang.Object
    {
        public string Label { get; set; } = "";

        public string LoadLabel(PackageManager pm)
        {
            return Label;
        }
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string VersionName { get; set; } = "1.0";

        public int VersionCode { get; set; } = 1;
    }

    public class PackageManager : Java.Lang.Object
    {
        public PackageInfo PackageInfo { get; } = new PackageInfo();

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            return PackageInfo;
        }
    }
}
