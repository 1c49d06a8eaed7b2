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
        /// <summary>
        /// Sets the calling thread's priority: above normal for Display, normal for Default, below
        /// normal up to Background, which is the lowest.
        /// </summary>
        public static void SetThreadPriority(ThreadPriority priority)
        {
            System.Threading.Thread.CurrentThread.Priority =
                priority < ThreadPriority.Default ? System.Threading.ThreadPriority.AboveNormal :
                priority == ThreadPriority.Default ? System.Threading.ThreadPriority.Normal :
                priority < ThreadPriority.Background ? System.Threading.ThreadPriority.BelowNormal :
                System.Threading.ThreadPriority.Lowest;
        }
    }
}
