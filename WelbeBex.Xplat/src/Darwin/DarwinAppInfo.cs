/*
 * App information on Darwin, inherited unchanged from GenericAppInfo, which reads the entry
 * assembly.
 */
namespace WelbeBex.Xplat.Darwin
{
    public class DarwinAppInfo : Generic.GenericAppInfo
    {
    }
}
