using System;
using Serilog;

namespace WelbeBex.Xplat
{
    /// <summary>
    /// A timed logging event for performance testing, debugging, and more
    /// </summary>
    public class TimedLogEvent
    {
        /// <summary>
        /// Held weakly, so a pending event does not keep the logger alive; if it has been
        /// collected, Finish logs nothing.
        /// </summary>
        WeakReference<ILogger> loggerRef;
        /// <summary>
        /// A timed logging event for performance testing, debugging, and more
        /// </summary>
        public TimedLogEvent(ILogger logger, string label)
        {
            loggerRef = new WeakReference<ILogger>(logger);
            Label = label;
            // Timing uses wall-clock time, so a system clock change during the operation skews the
            // elapsed value.
            StartTime = DateTimeOffset.Now;
        }

        /// <summary>
        /// The string label to apply to The logging output.
        /// </summary>
        public string Label { get; private set; }
        /// <summary>
        /// The time the various operations being logged started
        /// </summary>
        public DateTimeOffset StartTime { get; private set; }

        /// <summary>
        /// The time the various operations being logged finished
        /// </summary>
        public DateTimeOffset FinishTime { get; private set; }
        /// <summary>
        /// Call to indicate that the operation on various values contained herein has "Finished"
        /// </summary>
        public void Finish()
        {
            // Calling Finish again overwrites FinishTime and logs again, measured from the same
            // start.
            FinishTime = DateTimeOffset.Now;
            // Elapsed time is truncated to whole milliseconds; e.g. 12.9 ms is logged as 12.
            if (loggerRef.TryGetTarget(out ILogger logger))
                logger.Debug($"{Label} elapsed ms: {(long) (FinishTime - StartTime).TotalMilliseconds}");
        }
    }
}
