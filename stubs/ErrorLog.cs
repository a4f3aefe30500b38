// Stand-in for ErrorLog and ErrorLogType of the maker's shared library (namespace BLSoft), which no
// package registry serves. Only the members this program calls; written from their callers.
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace BLSoft
{
	/// <summary>
	/// The kind of a log entry.
	/// </summary>
	public enum ErrorLogType
	{
		DebugOnly,
		Exception
	}

	/// <summary>
	/// Appends time-stamped lines to the program's current log file.
	/// </summary>
	public static class ErrorLog
	{
		#region Fields

		/// <summary>
		/// The current log file, in the user's local application-data folder.
		/// </summary>
		public static readonly string	CurrentLogFile	= Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Application.ProductName, "ErrorLog.txt");

		private static readonly object	m_lock			= new object();

		#endregion

		#region Methods

		/// <summary>
		/// Logs a message.
		/// </summary>
		public static void Log(string message)
		{
			Write(message);
		}

		/// <summary>
		/// Logs a message with its type.
		/// </summary>
		public static void Log(ErrorLogType type, string message)
		{
			Write(type + ": " + message);
		}

		/// <summary>
		/// Shows the current log in a read-only window.
		/// </summary>
		public static void ShowCurrentLog()
		{
			TextBox text = new TextBox { Multiline = true, ReadOnly = true, WordWrap = false, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill };
			lock (m_lock)
			{
				text.Text = File.Exists(CurrentLogFile) ? File.ReadAllText(CurrentLogFile) : string.Empty;
			}
			Form form = new Form { Text = CurrentLogFile, Size = new Size(800, 500) };
			form.Controls.Add(text);
			form.Show();
		}

		/// <summary>
		/// Empties the current log.
		/// </summary>
		public static void ClearCurrentLog()
		{
			Write(null);
		}

		/// <summary>
		/// Appends a time-stamped line, or empties the log when text is null. Called from several
		/// threads at once; a failure to write never reaches the caller.
		/// </summary>
		private static void Write(string text)
		{
			lock (m_lock)
			{
				try
				{
					Directory.CreateDirectory(Path.GetDirectoryName(CurrentLogFile));
					if (text == null)
						File.WriteAllText(CurrentLogFile, string.Empty);
					else
						File.AppendAllText(CurrentLogFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "  " + text + Environment.NewLine);
				}
				catch (Exception)
				{
				}
			}
		}

		#endregion
	}
}
