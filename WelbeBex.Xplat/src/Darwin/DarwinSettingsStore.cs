/*
 * Darwin settings store that inherits everything from XMLSettingsStore unchanged.
 */
namespace WelbeBex.Xplat.Darwin
{
    public class DarwinSettingsStore : XMLSettingsStore
    {
    }
}
