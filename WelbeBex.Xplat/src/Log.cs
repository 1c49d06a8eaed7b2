/*
 * Static wrappers that forward a message and optional exception to Serilog's global logger at the
 * matching level.
 */
using System;
using Serilog;

namespace WelbeBex.Xplat
{
	internal static class Log
	{
		public static void Verbose(object message, Exception exception = null)
		{
            // The message text becomes the Serilog message template, so braces in it are read as
            // property placeholders; a null message passes a null template.
            Serilog.Log.Verbose(exception, message?.ToString());
        }

		public static void Debug(object message, Exception exception = null)
		{
            Serilog.Log.Debug(exception, message?.ToString());
		}

		public static void Info(object message, Exception exception = null)
		{
            Serilog.Log.Information(exception, message?.ToString());
		}

		public static void Warning(object message, Exception exception = null)
		{
            Serilog.Log.Warning(exception, message?.ToString());
		}

		public static void Error(object message, Exception exception = null)
		{
            Serilog.Log.Error(exception, message?.ToString());
		}

        public static void Fatal(object message, Exception exception)
        {
            Serilog.Log.Fatal(exception, message?.ToString());
        }
    }
}
