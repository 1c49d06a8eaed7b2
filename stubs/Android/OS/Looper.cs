// Stand-in for Android's android.os.Looper: one thread that runs posted work in order, delayed work when due.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Android.OS
{
    public class Looper : Java.Lang.Object
    {
        public static Looper MainLooper { get; } = new Looper();

        private readonly SortedDictionary<(long due, long order), Action> queue = new SortedDictionary<(long due, long order), Action>();
        private long order;

        private Looper()
        {
            // Unlike Android, where the main looper is the process's main thread, this stub starts
            // a background thread of its own to run all posted work.
            new Thread(Loop) { IsBackground = true, Name = "main" }.Start();
        }

        internal void Enqueue(Action action, long delayMillis)
        {
            lock (queue)
            {
                queue.Add((Environment.TickCount64 + Math.Max(delayMillis, 0), order++), action);
                Monitor.Pulse(queue);
            }
        }

        private void Loop()
        {
            while (true)
            {
                Action action;
                lock (queue)
                {
                    while (true)
                    {
                        if (queue.Count > 0)
                        {
                            using (var first = queue.GetEnumerator())
                            {
                                first.MoveNext();
                                var wait = first.Current.Key.due - Environment.TickCount64;
                                if (wait <= 0)
                                {
                                    action = first.Current.Value;
                                    queue.Remove(first.Current.Key);
                                    break;
                                }
                                Monitor.Wait(queue, (int)wait);
                            }
                        }
                        else
                        {
                            Monitor.Wait(queue);
                        }
                    }
                }
                action();
            }
        }
    }
}
