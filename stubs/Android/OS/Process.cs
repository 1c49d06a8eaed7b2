// Stand-in for Android's android.os.Process and its thread priorities, so the project builds and runs off Android.
namespace Android.OS
{
    public enum ThreadPriority
    {
        Display = -4,
        Default = 0,
        LessFavorable = 1,
        Background = 10
    }

    public static class Process
    {
        public static void SetThreadPriority(ThreadPriority priority)
        {
        }
    }
}
