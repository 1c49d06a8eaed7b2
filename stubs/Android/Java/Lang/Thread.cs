// Stand-in for the Java runtime's java.lang.Thread, so the project builds and runs off Android.
namespace Java.Lang
{
    public class Thread : Object
    {
        private readonly System.Threading.Thread thread;

        public Thread(IRunnable runnable)
        {
            thread = new System.Threading.Thread(runnable.Run) { IsBackground = true };
        }

        public void Start()
        {
            thread.Start();
        }
    }
}
