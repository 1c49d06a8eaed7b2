/*
 * Four priority levels for asynchronous tasks; Normal is value 0, so it is the default.
 */
namespace WelbeBex.Xplat
{
    public enum AsyncTaskPriority
    {
        Normal,
        High,
        Low,
        Background
    }
}
