using System;
using System.IO;

namespace ALROLIO.Common.Logging
{
	public static class Logger
	{
		private static readonly string LogFile = Path.Combine(Path.GetTempPath(), "ALROLIO.log");
		private static readonly object Sync = new object();

		/// <summary>
		/// Appends a time-stamped line to ALROLIO.log in the temp folder. A log that cannot be
		/// written is skipped: logging never stops the program.
		/// </summary>
		public static void LogMessage(string message)
		{
			lock (Sync)
			{
				try
				{
					File.AppendAllText(LogFile, $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {message}{Environment.NewLine}");
				}
				catch (IOException)
				{
				}
			}
		}
	}
}
