/*
 * Reads the app's name, product (falling back to the name) and version from the entry assembly,
 * looked up once per instance.
 */
using System;
using System.Reflection;

namespace WelbeBex.Xplat.Generic
{
    public class GenericAppInfo : IAppInfo
    {
        private readonly Assembly assembly = Assembly.GetEntryAssembly();

        public string Name => assembly.GetName().Name;

        public string DisplayName => assembly.GetCustomAttribute<AssemblyProductAttribute>()?.Product ?? Name;

        public Version Version => assembly.GetName().Version;
    }
}
