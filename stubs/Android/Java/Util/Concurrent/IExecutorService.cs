// Stand-in for the Java runtime's java.util.concurrent.ExecutorService, so the project builds and runs off Android.
using Java.Lang;

namespace Java.Util.Concurrent
{
    public interface IExecutorService
    {
        void Execute(IRunnable command);
    }
}
