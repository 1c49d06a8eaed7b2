/*
 * Abstract Darwin host information that adds nothing to GenericHostInfo, so only a subclass can be
 * created.
 */
namespace WelbeBex.Xplat.Darwin
{
    public abstract class DarwinHostInfo : Generic.GenericHostInfo
    {
    }
}
