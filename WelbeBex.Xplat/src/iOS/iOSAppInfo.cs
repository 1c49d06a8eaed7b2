/*
 * iOS app-info type that adds nothing to the shared DarwinAppInfo behaviour.
 */
namespace WelbeBex.Xplat.iOS
{
    using Darwin;

    public class iOSAppInfo : DarwinAppInfo
    {
    }
}
