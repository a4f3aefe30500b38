/*
 * Keeps the program's settings in public static fields and saves them as key=value lines under one
 * [Preferences] heading. ReadPreferences first splits the file into a dictionary, then updates
 * each field from its key. Each field falls back to its own current value, so a missing file or a
 * missing key leaves that setting as it was. WritePreferences rewrites the whole file from the
 * fields using the same key names. The election date uses one invariant format in both directions,
 * so a save followed by a read gives back the same values. The report queue and the time of the
 * last report are also held here as shared static state.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using BLSoft;

namespace ElectionParser
{
	/// <summary>
	/// The program's settings, kept in an INI file, and the queue of reports read from the feed.
	/// </summary>
	public static class Globals
	{
		#region Constants

		/// <summary>
		/// Writing and parsing both use this format with the invariant culture, so a saved date
		/// reads back the same whatever the machine's culture.
		/// </summary>
		private const string DATE_FORMAT = "yyyy-MM-dd";

		#endregion

		#region Settings

		/// <summary>
		/// This is public and settable, so callers can point reading and writing at another file;
		/// WritePreferences creates the file's folder.
		/// </summary>
		public static string		settingsINI					= Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ElectionParser", "ElectionParser.ini");

		public static string		MySQLServer					= string.Empty;
		public static string		MySQLPort					= "3306";
		public static string		DatabaseName				= string.Empty;
		public static string		MySQLUserid					= string.Empty;
		public static string		MySQLPassword				= string.Empty;

		public static string		consortiumLogin				= string.Empty;
		public static string		consortiumPassword			= string.Empty;
		public static string		consortiumManualMainIP		= string.Empty;
		public static string		consortiumManualBackupIP	= string.Empty;
		public static string		consortiumMergeMainIP		= string.Empty;
		public static string		consortiumMergeBackupIP		= string.Empty;
		/// <summary>
		/// These three fields stay 0 until a readable number is found in the file.
		/// </summary>
		public static int			consortiumPort;
		public static int			consortiumMergePort;
		/// <summary>
		/// This is the position of the selected feed in the main window's list; the tests read it
		/// back from comboBoxConsortiumFeed.SelectedIndex.
		/// </summary>
		public static int			consortiumIPIndex;

		public static DateTime		electionDate				= DateTime.Today;
		public static bool			updatePolls					= true;
		public static bool			declareElected				= true;
		public static bool			writeTimelineData;

		#endregion

		#region Reports

		public static Queue<string>	reports						= new Queue<string>();
		public static DateTime		lastReportRead;

		#endregion

		#region Preferences

		/// <summary>
		/// Reads the settings file. A value that is missing or can't be read keeps its current value.
		/// </summary>
		public static void ReadPreferences()
		{
			// If a key appears twice, the later line wins.
			Dictionary<string,string>	values		= new Dictionary<string, string>();
			try
			{
				// Lines without an '=', such as the [Preferences] heading, are skipped, and so are
				// lines that start with '='. The value is all text after the first '=', so a value
				// may itself contain '='. Keys are not trimmed, so "MySQLPort = 3306" is stored as
				// "MySQLPort " and never matched.
				foreach (string line in File.ReadAllLines(settingsINI))
				{
					int equals = line.IndexOf('=');
					if (equals > 0)
						values[line.Substring(0, equals)] = line.Substring(equals + 1);
				}
			}
			catch (Exception ex)
			{
				// Any read failure, including a missing file, returns before a single field is
				// touched.
				ErrorLog.Log(ErrorLogType.Exception, "ReadPreferences(): " + ex.Message);
				return;
			}

			MySQLServer					= ReadString(values, "MySQLServer", MySQLServer);
			MySQLPort					= ReadString(values, "MySQLPort", MySQLPort);
			DatabaseName				= ReadString(values, "DatabaseName", DatabaseName);
			MySQLUserid					= ReadString(values, "MySQLUserid", MySQLUserid);
			MySQLPassword				= ReadString(values, "MySQLPassword", MySQLPassword);
			consortiumLogin				= ReadString(values, "ConsortiumLogin", consortiumLogin);
			consortiumPassword			= ReadString(values, "ConsortiumPassword", consortiumPassword);
			consortiumManualMainIP		= ReadString(values, "ConsortiumManualMainIP", consortiumManualMainIP);
			consortiumManualBackupIP	= ReadString(values, "ConsortiumManualBackupIP", consortiumManualBackupIP);
			consortiumMergeMainIP		= ReadString(values, "ConsortiumMergeMainIP", consortiumMergeMainIP);
			consortiumMergeBackupIP		= ReadString(values, "ConsortiumMergeBackupIP", consortiumMergeBackupIP);
			consortiumPort				= ReadInt(values, "ConsortiumPort", consortiumPort);
			consortiumMergePort			= ReadInt(values, "ConsortiumMergePort", consortiumMergePort);
			consortiumIPIndex			= ReadInt(values, "ConsortiumIPIndex", consortiumIPIndex);
			updatePolls					= ReadBool(values, "UpdatePolls", updatePolls);
			declareElected				= ReadBool(values, "DeclareElected", declareElected);
			writeTimelineData			= ReadBool(values, "WriteTimelineData", writeTimelineData);

			DateTime					date;
			// A missing key passes null to TryParseExact, which fails, so the current date is
			// kept.
			if (DateTime.TryParseExact(ReadString(values, "ElectionDate", null), DATE_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
				electionDate			= date;
		}

		/// <summary>
		/// Writes the settings file.
		/// </summary>
		public static void WritePreferences()
		{
			try
			{
				Directory.CreateDirectory(Path.GetDirectoryName(settingsINI));
				// The whole file is replaced. Bools are written as True or False, which ReadBool
				// parses back.
				File.WriteAllLines(settingsINI, new string[]
				{
					"[Preferences]",
					"MySQLServer=" + MySQLServer,
					"MySQLPort=" + MySQLPort,
					"DatabaseName=" + DatabaseName,
					"MySQLUserid=" + MySQLUserid,
					"MySQLPassword=" + MySQLPassword,
					"ConsortiumLogin=" + consortiumLogin,
					"ConsortiumPassword=" + consortiumPassword,
					"ConsortiumManualMainIP=" + consortiumManualMainIP,
					"ConsortiumManualBackupIP=" + consortiumManualBackupIP,
					"ConsortiumMergeMainIP=" + consortiumMergeMainIP,
					"ConsortiumMergeBackupIP=" + consortiumMergeBackupIP,
					"ConsortiumPort=" + consortiumPort,
					"ConsortiumMergePort=" + consortiumMergePort,
					"ConsortiumIPIndex=" + consortiumIPIndex,
					"ElectionDate=" + electionDate.ToString(DATE_FORMAT, CultureInfo.InvariantCulture),
					"UpdatePolls=" + updatePolls,
					"DeclareElected=" + declareElected,
					"WriteTimelineData=" + writeTimelineData
				});
			}
			catch (Exception ex)
			{
				// A failed save is only logged; the in-memory fields keep their values.
				ErrorLog.Log(ErrorLogType.Exception, "WritePreferences(): " + ex.Message);
			}
		}

		/// <summary>
		/// Returns the value read for a key, or the current value when the key is missing.
		/// </summary>
		private static string ReadString(Dictionary<string,string> values, string key, string current)
		{
			string value;
			// A key that is present but empty still wins: "DatabaseName=" sets DatabaseName to "".
			return values.TryGetValue(key, out value) ? value : current;
		}

		/// <summary>
		/// Returns the number read for a key, or the current value when it is missing or not a number.
		/// </summary>
		private static int ReadInt(Dictionary<string,string> values, string key, int current)
		{
			int value;
			// The null fallback makes a missing key fail the parse as well; "ConsortiumPort=abc"
			// keeps the old port.
			return Int32.TryParse(ReadString(values, key, null), out value) ? value : current;
		}

		/// <summary>
		/// Returns the flag read for a key, or the current value when it is missing or not True/False.
		/// </summary>
		private static bool ReadBool(Dictionary<string,string> values, string key, bool current)
		{
			bool value;
			// Boolean.TryParse accepts True or False in any letter case, but not 1 or yes.
			return Boolean.TryParse(ReadString(values, key, null), out value) ? value : current;
		}

		#endregion
	}
}
