/*
 * Runs work on a shared fixed-size thread pool, or posts it to an Android Looper either right away
 * or after a delay. Background tasks all share one static executor with one thread per processor,
 * counted when the class is first used, so extra tasks wait in its queue. Each queued runnable
 * sets its pooled thread's priority just before running, while main-thread and delayed work goes
 * through a new Handler bound to the target Looper.
 */
using System;
using Android.OS;
using Java.Lang;
using Java.Util.Concurrent;
using Runnable = Java.Lang.Runnable;
using Thread = Java.Lang.Thread;

namespace WelbeBex.Xplat
{
    public static class Async
    {
        /// <summary>
        /// Created once, when the class is first used; nothing here shuts it down, so its threads
        /// live as long as the process.
        /// </summary>
        private static IExecutorService threadPool = Executors.NewFixedThreadPool(Runtime.GetRuntime().AvailableProcessors(), new ThreadFactory());


        public static void DoInBackground(Action task)
        {
            DoInBackground(AsyncTaskPriority.Normal, task);
        }

        public static void DoInBackground(AsyncTaskPriority priority, Action task)
        {
            threadPool.Execute(new Runnable(() =>
            {
                var priorityValue = Android.OS.ThreadPriority.Default;
                switch (priority)
                {
                    case AsyncTaskPriority.High:
                        priorityValue = Android.OS.ThreadPriority.Display;
                        break;
                    case AsyncTaskPriority.Low:
                        priorityValue = Android.OS.ThreadPriority.LessFavorable;
                        break;
                    case AsyncTaskPriority.Background:
                        priorityValue = Android.OS.ThreadPriority.Background;
                        break;
                }

                // Pooled threads are reused, so the priority is set on every run; otherwise a task
                // would inherit whatever priority the previous task left. Normal, and any unlisted
                // value, maps to Default.
                global::Android.OS.Process.SetThreadPriority(priorityValue);

                task();
            }));
        
        }

        public static void DoOnMain(Action task)
        {
            new Handler(Looper.MainLooper).Post(task);
        }

        public static void DoAfter(TimeSpan delay, Action task)
        {
            DoAfter(delay, Looper.MainLooper, task);
        }

        public static void DoAfter(double delay, Action task)
        {
            DoAfter(TimeSpan.FromSeconds(delay), task);
        }

        public static void DoAfter(TimeSpan delay, Looper looper, Action task)
        {
            // The cast truncates toward zero: 1.5 s gives 1500 ms, and 0.0009 s gives 0 ms.
            new Handler(looper).PostDelayed(task, (long)delay.TotalMilliseconds);
        }

        public static void DoAfter(double delay, Looper looper, Action task)
        {
            DoAfter(TimeSpan.FromSeconds(delay), looper, task);
        }

        private class ThreadFactory : Java.Lang.Object, IThreadFactory
        {
            public Thread NewThread(IRunnable r)
            {
                return new Thread(r);
            }
        }
    }
}
