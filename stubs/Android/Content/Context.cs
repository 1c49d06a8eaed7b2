// Stand-in for Android's android.content.Context: package details and shared preferences held in memory.
using System.Collections.Generic;
using Android.Content.PM;

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        private readonly Dictionary<string, ISharedPreferences> preferences = new Dictionary<string, ISharedPreferences>();

        public string PackageName { get; set; } = "";

        public ApplicationInfo ApplicationInfo { get; } = new ApplicationInfo();

        public PackageManager PackageManager { get; } = new PackageManager();

        public Res.Resources Resources => Res.Resources.System;

        public Res.AssetManager Assets { get; } = new Res.AssetManager();

        /// <summary>
        /// Ignores the mode, and each name gets one store kept only in memory, where Android saves
        /// it to a file.
        /// </summary>
        public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            lock (preferences)
            {
                if (!preferences.TryGetValue(name, out var found))
                    preferences[name] = found = new SharedPreferences();
                return found;
            }
        }
    }
}
