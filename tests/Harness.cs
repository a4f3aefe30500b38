using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using Xunit;

// The tests share the program's static settings, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ElectionParser.Tests
{
	/// <summary>
	/// Runs the program as its user does: a settings file, an election database in MariaDB (user
	/// elector, password elector, as .ci/run creates it), the feed stand-in and the main window.
	/// </summary>
	public class Harness : IDisposable
	{
		public const string		Database	= "election_on";
		public FormMain			Form;
		public Process			Feed;
		public int				FeedPort;
		private StringBuilder	m_feedOutput	= new StringBuilder();

		/// <summary>
		/// A new election database for the date with two ridings: 101 (ID 1) with a LIB, a PC, two IND
		/// and two NA candidates, 102 (ID 2) with a LIB and a PC; and settings pointing at it and at the
		/// Manual Main feed on a free loopback port.
		/// </summary>
		public Harness(DateTime electionDate)
		{
			Sql("DROP DATABASE " + Database + "; CREATE DATABASE " + Database + "; USE " + Database + ";" + File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "election.sql")) +
				"INSERT INTO elc_riding (ID, rdg_datafeedID, rdg_date) VALUES (1, 101, @date), (2, 102, @date);" +
				"INSERT INTO elc_party (ID, prt_datafeedChar, prt_name_short_1, prt_date) VALUES (10, 'L', 'LIB', @date), (11, 'P', 'PC', @date), (12, NULL, 'IND', @date), (13, NULL, 'NA', @date);" +
				"INSERT INTO elc_candidates (ID, cnd_ridingID, cnd_partyID, cnd_lastname, cnd_firstname, cnd_date) VALUES " +
				"(100, 1, 10, 'Adams', 'Ann', @date), (101, 1, 11, 'Brown', 'Bob', @date), (102, 1, 12, 'Clark', 'Cy', @date), (103, 1, 12, 'Dunn', 'Di', @date)," +
				"(104, 1, 13, 'Evans', 'Ed', @date), (105, 1, 13, 'Fox', 'Flo', @date), (200, 2, 10, 'Grey', 'Gil', @date), (201, 2, 11, 'Hill', 'Hal', @date)", electionDate.Date);

			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			this.FeedPort = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();

			Globals.settingsINI				= Path.Combine(Path.GetTempPath(), "ElectionParser.Tests", "settings.ini");
			Globals.MySQLServer				= "127.0.0.1";
			Globals.MySQLPort				= "3306";
			Globals.DatabaseName			= Database;
			Globals.MySQLUserid				= "elector";
			Globals.MySQLPassword			= "elector";
			Globals.consortiumLogin			= "user";
			Globals.consortiumPassword		= "secret";
			Globals.consortiumManualMainIP	= "127.0.0.1";
			Globals.consortiumPort			= this.FeedPort;
			Globals.consortiumIPIndex		= 0;
			Globals.electionDate			= electionDate;
			Globals.updatePolls				= true;
			Globals.declareElected			= true;
			Globals.writeTimelineData		= true;
			Globals.WritePreferences();
		}

		/// <summary>
		/// Runs SQL in the election database, made if missing, and returns the first value of its result as text.
		/// </summary>
		public static string Sql(string sql, object date = null)
		{
			using (MySqlConnection connection = new MySqlConnection("server=127.0.0.1;user id=elector;password=elector"))
			using (MySqlCommand command = new MySqlCommand("CREATE DATABASE IF NOT EXISTS " + Database + "; USE " + Database + ";" + sql, connection))
			{
				command.Parameters.AddWithValue("@date", date);
				connection.Open();
				return Convert.ToString(command.ExecuteScalar());
			}
		}

		/// <summary>
		/// Opens the main window as Program.Main does, reading the settings file in its Load.
		/// </summary>
		public void Show()
		{
			SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
			this.Form = new FormMain();
			this.Form.Show();
			Application.DoEvents();
		}

		/// <summary>
		/// Starts the feed stand-in with the lines of the live and advance results files, opens the main
		/// window unless it is open, and clicks Start.
		/// </summary>
		public void Start(string live, string advance = "")
		{
			string folder = Path.GetDirectoryName(Globals.settingsINI);
			File.WriteAllText(Path.Combine(folder, "live.txt"), live);
			File.WriteAllText(Path.Combine(folder, "advance.txt"), advance);
			ProcessStartInfo info = new ProcessStartInfo("mono", string.Format("\"{0}\" {1} user secret \"{2}\" \"{3}\"",
				Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ConsortiumFeed.exe"), this.FeedPort, Path.Combine(folder, "live.txt"), Path.Combine(folder, "advance.txt")));
			info.UseShellExecute = false;
			info.RedirectStandardOutput = true;
			this.Feed = Process.Start(info);
			this.Feed.OutputDataReceived += (sender, e) => { lock (m_feedOutput) m_feedOutput.AppendLine(e.Data); };
			this.Feed.BeginOutputReadLine();
			Assert.True(Pump(() => this.FeedSaid("listening")));
			if (this.Form == null)
				this.Show();
			Control<Button>("btnStartDatafeed").PerformClick();
		}

		/// <summary>
		/// True once the feed stand-in has printed the text.
		/// </summary>
		public bool FeedSaid(string text)
		{
			lock (m_feedOutput)
				return m_feedOutput.ToString().Contains(text);
		}

		/// <summary>
		/// Pumps the window's messages until the SQL gives the expected value; false after 30 s.
		/// </summary>
		public bool WaitFor(string sql, string expected)
		{
			return Pump(() => Sql(sql) == expected);
		}

		/// <summary>
		/// Clicks Stop and pumps until the button offers Start again.
		/// </summary>
		public void Stop()
		{
			Control<Button>("btnStartDatafeed").PerformClick();
			Assert.True(Pump(() => Control<Button>("btnStartDatafeed").Text == "Start Reading Datafeed"));
		}

		/// <summary>
		/// Pumps the window's messages until done is true; false after 30 s.
		/// </summary>
		public static bool Pump(Func<bool> done)
		{
			DateTime until = DateTime.Now.AddSeconds(30);
			while (!done())
			{
				if (DateTime.Now > until)
					return false;
				Application.DoEvents();
				Thread.Sleep(50);
			}
			return true;
		}

		/// <summary>
		/// Runs the action on the first open form of the type, once one opens.
		/// </summary>
		public static void WhenShown<T>(Action<T> action) where T : System.Windows.Forms.Form
		{
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
			timer.Tick += (sender, e) =>
			{
				T form = Application.OpenForms.OfType<T>().FirstOrDefault();
				if (form != null)
				{
					timer.Stop();
					action(form);
				}
			};
			timer.Start();
		}

		/// <summary>
		/// A private control or field of the main window.
		/// </summary>
		public T Control<T>(string name)
		{
			return Field<T>(this.Form, name);
		}

		/// <summary>
		/// A private field of a form.
		/// </summary>
		public static T Field<T>(object form, string name)
		{
			return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}

		/// <summary>
		/// Calls a private event handler of the main window.
		/// </summary>
		public void Invoke(string handler)
		{
			typeof(FormMain).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(this.Form, new object[] { this.Form, EventArgs.Empty });
		}

		public void Dispose()
		{
			if (this.Form != null && this.Control<bool>("m_running"))
				this.Stop();
			if (this.Form != null && !this.Form.IsDisposed)
				this.Form.Close();
			if (this.Feed != null && !this.Feed.HasExited)
				this.Feed.Kill();
		}
	}
}
