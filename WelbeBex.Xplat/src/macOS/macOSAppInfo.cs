/*
 * macOS app-info type that adds nothing to the shared DarwinAppInfo behaviour.
 */
namespace WelbeBex.Xplat.macOS
{
    using Xplat.Darwin;

    public class macOSAppInfo : DarwinAppInfo
    {
    }
}
