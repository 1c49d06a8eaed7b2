using System;
using System.Diagnostics;

namespace WelbeBex.Xplat
{
    /// <summary>
    /// Runs external processes and captures their text output.
    /// </summary>
    public static class Shell
    {
        /// <summary>
        /// Invokes a process, waits for it to terminate, and then returns the standard output. A return of empty string may be a
        /// successful call to a silent process, depending on the shell operation and how data is returned to the console.
        /// </summary>
        /// <param name="path">Path to the process (launcher or executable).</param>
        /// <param name="args">Optional arguments to pass to the process at startup.</param>
        /// <param name="maximumTime">How long the given process should block until is has closed. If null, it will block indefinitely until the process returns.</param>
        /// <returns>Equivalent (trimmed) console text result from the final execution of the process.</returns>
        public static string Execute(string path, string args = null, TimeSpan? maximumTime = null, bool traceOnlyLogging = false)
        {
            // Used only in log messages; the process receives path and args separately.
            string commandLine = path + " " + args;
            if (!traceOnlyLogging)
                Log.Verbose("Shell.Execute(" + commandLine + ") started.", null);

            // UseShellExecute must be false for stream redirection. Stderr is redirected so it can
            // be logged line by line instead of printed.
            using (var process = new Process { StartInfo = { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true, FileName = path, Arguments = args } })
            {
                process.ErrorDataReceived += (sender, e) => { if (!traceOnlyLogging && e.Data != null) Log.Error("Shell.Execute(" + commandLine + ") error: " + e.Data, null); };
                process.Start();
                // Both pipes are read asynchronously, so neither can fill up and block the child.
                process.BeginErrorReadLine();

                var output = process.StandardOutput.ReadToEndAsync();

                if (maximumTime != null)
                {
                    // Fixes a bug with a value that is greater than Int32.MaxValue
                    if (maximumTime.Value.TotalMilliseconds > Int32.MaxValue)
                        maximumTime = TimeSpan.FromMilliseconds(Int32.MaxValue);
                    // The cast is safe after clamping; e.g. 30 days (2,592,000,000 ms) is clamped
                    // to 2,147,483,647 ms, about 24.8 days. A timeout returns "" without killing the
                    // process.
                    if (!process.WaitForExit((int) maximumTime.Value.TotalMilliseconds))
                        return "";
                }
                else process.WaitForExit();

                if (!traceOnlyLogging)
                    Log.Verbose("Shell.Execute(" + commandLine + ") exited.", null);

                // The result is never null; a silent process gives "".
                return output.Result?.Trim() ?? "";
            }
        }
    }
}
