/*
 * Tests the Linux platform layer: output trimming and the time limit in Shell.Execute,
 * LinuxHostInfo's device identifier and OS version with and without lsb_release, the thread and
 * order used by the Async helpers, and the Serilog enrichers along with the logging of shell
 * output. PlatformTests runs in the "Alone" collection because one test swaps PATH for the whole
 * process. EnricherTests joins the "Bootstrapper" collection with the other classes that call
 * TestBootstrap.Ensure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Serilog;
using Serilog.Core;
using Serilog.Events;
using WelbeBex.Xplat;
using WelbeBex.Xplat.Linux;
using Xunit;

namespace WelbeBex.Tests
{
    /// <summary>
    /// A test here may change PATH for the whole process, so the collection runs alone.
    /// </summary>
    [CollectionDefinition("Alone", DisableParallelization = true)]
    public class AloneCollection
    {
    }

    [Collection("Alone")]
    public class PlatformTests
    {
        [Fact]
        public void ShellGivesTrimmedOutputAndEmptyForSilentProcess()
        {
            // echo gets the quoted argument with its spaces, and the result comes back trimmed. A
            // process that prints nothing, like true, gives an empty string.
            Assert.Equal("hello world", Shell.Execute("echo", "\"  hello world  \""));
            Assert.Equal("", Shell.Execute("true", null, TimeSpan.FromSeconds(5)));
        }

        [Fact]
        public void ShellStopsWaitingAtTheTimeLimit()
        {
            var started = DateTime.UtcNow;

            // The sleep outlasts the 300 ms limit, so "late" is never printed and the result is
            // empty. The next check shows the call returned long before the three seconds ran out.
            Assert.Equal("", Shell.Execute("sh", "-c \"sleep 3; echo late\"", TimeSpan.FromMilliseconds(300)));
            Assert.True(DateTime.UtcNow - started < TimeSpan.FromSeconds(2));
        }

        [Fact]
        public void LinuxHostInfoReadsThisMachine()
        {
            var hostInfo = new LinuxHostInfo();

            // The device identifier is the trimmed contents of /etc/machine-id, and the OS version
            // contains the distributor id that lsb_release reports.
            Assert.Equal(File.ReadAllText("/etc/machine-id").Trim(), hostInfo.DeviceIdentifier);
            Assert.Contains(Shell.Execute("lsb_release", "-si"), hostInfo.OperatingSystemVersion);

            // Without lsb_release on PATH, the first line of /etc/issue.
            var path = Environment.GetEnvironmentVariable("PATH");
            // PATH is narrowed to a temporary folder holding only a link to cat, so lsb_release
            // can no longer be found while cat still can.
            var bin = Directory.CreateTempSubdirectory().FullName;
            File.CreateSymbolicLink(Path.Combine(bin, "cat"), "/usr/bin/cat");
            Environment.SetEnvironmentVariable("PATH", bin);
            try
            {
                // The same hostInfo must now give a different answer, so the test expects the
                // version to be read on each access and not kept from the first one.
                Assert.Equal(File.ReadAllText("/etc/issue").Trim().Split('\n')[0], hostInfo.OperatingSystemVersion);
            }
            finally
            {
                // PATH is restored and the folder removed even when the assert fails, because the
                // change affects the whole process.
                Environment.SetEnvironmentVariable("PATH", path);
                Directory.Delete(bin, true);
            }
        }

        [Fact]
        public void AsyncRunsInBackgroundOnMainInOrderAndAfterADelay()
        {
            var testThread = Thread.CurrentThread.ManagedThreadId;
            var ran = new List<string>();
            var threads = new List<int>();
            var done = new CountdownEvent(4);
            // Each of the four calls records its name and thread id under the lock and counts the
            // event down by one.
            Action<string> record = (name) => { lock (ran) { ran.Add(name); threads.Add(Thread.CurrentThread.ManagedThreadId); } done.Signal(); };
            var priority = ThreadPriority.Normal;

            Async.DoInBackground(AsyncTaskPriority.Background, () => { priority = Thread.CurrentThread.Priority; record("background"); });
            // The test waits until the background entry is recorded before scheduling the rest, so
            // that entry always comes first.
            Assert.True(SpinWait.SpinUntil(() => done.CurrentCount == 3, TimeSpan.FromSeconds(5)));
            var started = DateTime.UtcNow;
            // The delayed call is queued before the two main-thread calls but is expected last,
            // after at least about 200 ms; the check allows 190 ms for timer slack.
            Async.DoAfter(0.2, () => record("after"));
            Async.DoOnMain(() => record("main 1"));
            Async.DoOnMain(() => record("main 2"));

            Assert.True(done.Wait(TimeSpan.FromSeconds(5)));
            Assert.True(DateTime.UtcNow - started >= TimeSpan.FromMilliseconds(190));
            Assert.Equal(new[] { "background", "main 1", "main 2", "after" }, ran);
            // Background priority runs the work at ThreadPriority.Lowest on a thread other than
            // the test's. Both main-thread calls and the delayed one share one thread, which
            // differs from the background thread.
            Assert.Equal(ThreadPriority.Lowest, priority);
            Assert.NotEqual(testThread, threads[0]);
            Assert.NotEqual(threads[0], threads[1]);
            Assert.Equal(threads[1], threads[2]);
            Assert.Equal(threads[1], threads[3]);
        }

    }

    [Collection("Bootstrapper")]
    public class EnricherTests
    {
        /// <summary>
        /// Events are added under a lock because loggers may emit from other threads, as the
        /// Task.Run call below does.
        /// </summary>
        private class Sink : ILogEventSink
        {
            public readonly List<LogEvent> Events = new List<LogEvent>();

            public void Emit(LogEvent logEvent) { lock (Events) Events.Add(logEvent); }
        }

        [Fact]
        public void EnrichersAddAppAndHostPropertiesWithoutReplacingThoseSet()
        {
            TestBootstrap.Ensure();
            var sink = new Sink();
            var logger = new LoggerConfiguration().Enrich.WithAppInfo().Enrich.WithHostInfo().WriteTo.Sink(sink).CreateLogger();

            logger.Information("one");
            // A property that is already set through ForContext must survive the host enricher,
            // which only fills "device" when it is absent.
            logger.ForContext("device", "mine").Information("two");

            var properties = sink.Events[0].Properties;
            Assert.Equal(Bootstrapper.AppInfo.DisplayName, ((ScalarValue)properties["appName"]).Value);
            Assert.Equal(Bootstrapper.AppInfo.DisplayVersion(), ((ScalarValue)properties["appVersion"]).Value);
            Assert.Equal(Bootstrapper.AppInfo.DisplayRevision(), ((ScalarValue)properties["appRevision"]).Value);
            Assert.Equal("Linux", ((ScalarValue)properties["operatingSystem"]).Value);
            // On the Linux test host the expected screen size is "0x0", and the density is 1
            // formatted with two decimals in the current culture.
            Assert.Equal("0x0", ((ScalarValue)properties["screenSize"]).Value);
            Assert.Equal(1f.ToString("0.00"), ((ScalarValue)properties["screenDensity"]).Value);
            Assert.Equal(Bootstrapper.HostInfo.DeviceDescription, ((ScalarValue)properties["device"]).Value);
            Assert.Equal("mine", ((ScalarValue)sink.Events[1].Properties["device"]).Value);
        }

        [Fact]
        public void GlobalLoggerWithHostInfoReturnsAndGetsShellLinesAtTheirLevels()
        {
            TestBootstrap.Ensure();
            var sink = new Sink();
            var oldLogger = Log.Logger;
            // The level is Verbose so that the shell's verbose lines get through; the old global
            // logger is put back in finally.
            Log.Logger = new LoggerConfiguration().MinimumLevel.Verbose().Enrich.WithHostInfo().WriteTo.Sink(sink).CreateLogger();
            try
            {
                // Logging through the global logger from a pool thread must finish within ten
                // seconds.
                Assert.True(System.Threading.Tasks.Task.Run(() => Log.Information("one")).Wait(TimeSpan.FromSeconds(10)));
                Shell.Execute("sh", "-c \"echo tagged >&2\"");

                List<LogEvent> shellEvents;
                lock (sink.Events)
                    shellEvents = sink.Events.FindAll(e => e.MessageTemplate.Text.Contains("echo tagged"));
                // Three events carry the command text, and the stderr line is logged at Error
                // between two Verbose ones, ending in "error: tagged".
                Assert.Equal(new[] { LogEventLevel.Verbose, LogEventLevel.Error, LogEventLevel.Verbose }, shellEvents.ConvertAll(e => e.Level));
                Assert.EndsWith("error: tagged", shellEvents[1].MessageTemplate.Text);
            }
            finally
            {
                Log.Logger = oldLogger;
            }
        }
    }
}
