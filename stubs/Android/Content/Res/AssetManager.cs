// Stand-in for Android's Android.Content.Res.AssetManager: assets read from a folder a test may set.
using System.IO;
using System.Linq;

namespace Android.Content.Res
{
    public sealed class AssetManager : Java.Lang.Object
    {
        public string Folder { get; set; } = "assets";

        public string[] List(string path)
        {
            var directory = Path.Combine(Folder, path);
            return Directory.Exists(directory) ? Directory.GetFileSystemEntries(directory).Select(Path.GetFileName).ToArray() : new string[0];
        }

        public Stream Open(string fileName)
        {
            return File.OpenRead(Path.Combine(Folder, fileName));
        }
    }
}
