/*
 * Name, display name and version of the running app, supplied per platform.
 */
using System;

namespace WelbeBex.Xplat
{
    public interface IAppInfo
    {
        string Name { get; }
        string DisplayName { get; }
        Version Version { get; }
    }
}
