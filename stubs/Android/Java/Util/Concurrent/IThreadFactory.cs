// Stand-in for the Java runtime's java.util.concurrent.ThreadFactory, so the project builds and runs off Android.
using Java.Lang;

namespace Java.Util.Concurrent
{
    public interface IThreadFactory
    {
        Thread NewThread(IRunnable r);
    }
}
