// Stand-in for the Java runtime's java.util.concurrent.Executors, so the project builds and runs off Android.
using System.Collections.Concurrent;
using Java.Lang;

namespace Java.Util.Concurrent
{
    public static class Executors
    {
        public static IExecutorService NewFixedThreadPool(int nThreads, IThreadFactory threadFactory)
        {
            return new FixedThreadPool(nThreads, threadFactory);
        }

        private class FixedThreadPool : Object, IExecutorService
        {
            private readonly BlockingCollection<IRunnable> queue = new BlockingCollection<IRunnable>();

            public FixedThreadPool(int nThreads, IThreadFactory threadFactory)
            {
                // Starts every thread up front, where Java's pool starts them as tasks arrive.
                for (int i = 0; i < nThreads; i++)
                    threadFactory.NewThread(new Runnable(Work)).Start();
            }

            public void Execute(IRunnable command)
            {
                queue.Add(command);
            }

            private void Work()
            {
                foreach (var command in queue.GetConsumingEnumerable())
                    command.Run();
            }
        }
    }
}
