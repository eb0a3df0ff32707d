using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace ErrorLogger
{
	/// <summary>
	/// Kind of a logged message; written into each log line.
	/// </summary>
	public enum LogType
	{
		FILE,
		File,
		ERR,
		ERROR,
		Error,
		AppError,
		Exception,
		ERROR_LOG,
		Exclamation
	}

	/// <summary>
	/// Writes messages to the application's log file (when HasLog is on) and shows them in a message box.
	/// </summary>
	public sealed class ErrorLog
	{
		private static string applicationName = "";
		private static bool hasLog;
		private static object sync = new object();

		private ErrorLog()
		{
		}

		/// <summary>
		/// Caption of the message boxes and name in each log line.
		/// </summary>
		public static string ApplicationName
		{
			get { return applicationName; }
			set { applicationName = value; }
		}

		/// <summary>
		/// The Config.xml log status; Write does nothing while it is off.
		/// </summary>
		public static bool HasLog
		{
			get { return hasLog; }
			set { hasLog = value; }
		}

		/// <summary>
		/// Error.log beside the program.
		/// </summary>
		private static string LogFilePath
		{
			get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Error.log"); }
		}

		public static void Write(LogType type, Exception exception)
		{
			Write(type, exception.ToString());
		}

		public static void Write(LogType type, string message)
		{
			if (!hasLog)
			{
				return;
			}
			string line = string.Format("{0:yyyy/MM/dd HH:mm:ss} [{1}] {2}: {3}{4}", DateTime.Now, type, applicationName, message, Environment.NewLine);
			try
			{
				lock (sync)
				{
					System.IO.File.AppendAllText(LogFilePath, line, Encoding.UTF8);
				}
			}
			catch (IOException)
			{
				// Logging runs inside the callers' error handlers, so it must not throw.
			}
			catch (UnauthorizedAccessException)
			{
			}
		}

		public static void Show(LogType type, Exception exception)
		{
			Show(type, exception.Message);
		}

		public static void Show(LogType type, string message)
		{
			MessageBox.Show(message, applicationName, MessageBoxButtons.OK,
				type == LogType.Exclamation ? MessageBoxIcon.Exclamation : MessageBoxIcon.Error);
		}
	}
}
