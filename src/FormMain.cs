/*
 * Connects to a TCP results feed, cuts the incoming bracketed records into reports and queues
 * them, while a second background worker drains that queue into MySQL: candidate votes, poll
 * counts, optional timeline rows, elected flags and per-party leading counts. The start button
 * opens the database connection and then launches both workers. While the form is running, the
 * socket worker is restarted by a 60-second timer whenever it ends. When the queue worker ends,
 * its completion handler cancels the socket worker, resets the UI and closes the connection. The
 * two workers share only Globals.reports and Globals.lastReportRead. On the queue worker's thread,
 * m_dbCommand is reused for many statements, and GetCurrentState and UpdatePartyTotals share
 * m_prevPartyTotals and m_dbCommandUpdatePartyLeading.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using BLSoft;
using MySql.Data.MySqlClient;

namespace ElectionParser
{
	/// <summary>
	/// The main application form.
	/// </summary>
	public class FormMain : Form
	{
		#region Constants

		/// <summary>
		/// Used only for the electionDate value of datafeed_report rows; the lookup queries use a
		/// date-only string built in bgWorkerReadFeed_DoWork.
		/// </summary>
		private const string MYSQL_DATETIME_FORMAT = "yyyy-MM-dd HH:mm:ss";

		#endregion

		#region Fields

		/// <summary>
		/// Replaced in FormMain_Load and after a preferences change by one built from the current
		/// MySQL settings; this first instance is never used for a heartbeat.
		/// </summary>
		private ReaderUtils.AgentStatus				m_agentStatus = new ReaderUtils.AgentStatus();
		/// <summary>
		/// True from a successful start click until stop is clicked or the queue worker completes;
		/// the socket worker's completion handler and the heartbeat timer read it to choose between
		/// reconnecting and idling.
		/// </summary>
		private bool								m_running;
		/// <summary>
		/// Written on the bgWorkerLoading thread and read in its completion handler on the UI
		/// thread, together with m_currentVersion.
		/// </summary>
		private bool								m_upToDate = true;
		private string								m_currentVersion = string.Empty;
		/// <summary>
		/// Rebuilt by each DBInit call but only opened by DBConnect on a start click; the queue
		/// worker's prepared commands all run on it.
		/// </summary>
		private MySqlConnection						m_dbConn;
		/// <summary>
		/// Reused for every ad hoc statement, so its text and parameters are reset before each use;
		/// all those uses run on the queue worker thread.
		/// </summary>
		private MySqlCommand						m_dbCommand;
		/// <summary>
		/// Points at the prepared party-leading command that bgWorkerReadFeed_DoWork creates, so
		/// UpdatePartyTotals can run it; that command is disposed when the worker ends.
		/// </summary>
		private MySqlCommand						m_dbCommandUpdatePartyLeading;
		/// <summary>
		/// Leading count last written or seeded per party ID; UpdatePartyTotals writes a party only
		/// when its new count differs from this or the party is missing here.
		/// </summary>
		private Dictionary<int,int>					m_prevPartyTotals = new Dictionary<int, int>();

		#endregion

		#region Designer Fields

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnStartDatafeed;
		/// <summary>
		/// Drains Globals.reports into the database; bgWorkerReadBuffer fills that queue from the
		/// socket.
		/// </summary>
		private System.ComponentModel.BackgroundWorker bgWorkerReadFeed;
		private System.Windows.Forms.CheckBox checkBoxUpdatePolls;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.CheckBox checkBoxDeclareElected;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox textBoxDate;
		private System.Windows.Forms.TextBox textBoxType;
		private System.ComponentModel.BackgroundWorker bgWorkerReadBuffer;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox comboBoxConsortiumFeed;
		private System.Windows.Forms.MenuStrip menuStrip;
		private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem preferencesToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem diagnosticsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem readLogToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem clearLogToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem reportABugToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem contactSelveTraToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem releaseNotesToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem reportQueueToolStripMenuItem;
		/// <summary>
		/// Delay between socket reconnect attempts, 60 seconds as set in InitializeComponent.
		/// </summary>
		private System.Windows.Forms.Timer timerStartSocket;
		private System.Windows.Forms.ToolStripMenuItem lastReportToolStripMenuItem;
		private System.Windows.Forms.StatusStrip statusStrip;
		private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel;
		/// <summary>
		/// timerStatus refreshes the status text every 10 seconds and timerHeartbeat sends a
		/// heartbeat every 60 seconds; both are enabled from construction.
		/// </summary>
		private System.Windows.Forms.Timer timerStatus;
		private System.Windows.Forms.Timer timerHeartbeat;
		private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelCheckForUpdates;
		private System.ComponentModel.BackgroundWorker bgWorkerLoading;
		private System.Windows.Forms.ToolStripMenuItem checkForUpdatesToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;

		#endregion

		#region Construction

		/// <summary>
		/// Constructor
		/// </summary>
		public FormMain()
		{
			// Creates the controls and wires every event handler, including FormMain_Load, so it
			// has to run before any handler touches a control.
			this.InitializeComponent();
		}

		#endregion

		#region Event Handlers

		/// <summary>
		/// Executes when the form is loaded.
		/// </summary>
		private void FormMain_Load(object sender, EventArgs e)
		{
			ErrorLog.Log("Consortium Parser launched");

			// Appends the product name to the About menu text once per launch.
			this.aboutToolStripMenuItem.Text += " " + Application.ProductName + "...";

			// Read preferences
			//
			if (File.Exists(Globals.settingsINI))
				Globals.ReadPreferences();
			else
				new FormPrefs().ShowDialog();

			// Set UI
			//
			this.comboBoxConsortiumFeed.SelectedIndex = Globals.consortiumIPIndex;
			// Runs after the preferences are read or entered, so the date and type fields show the
			// loaded settings.
			this.SetElectionInfo();
			// Setting Checked raises CheckedChanged, which writes the same value back into
			// Globals.
			this.checkBoxUpdatePolls.Checked		= Globals.updatePolls;
			this.checkBoxDeclareElected.Checked		= Globals.declareElected;

			// Setup MySQL sync
			//
			m_dbConn = new MySqlConnection();
			// Created once; each DBInit call attaches it to the connection that call builds.
			m_dbCommand = new MySqlCommand();
			// Builds the connection without opening it; it is opened only when the feed is
			// started.
			this.DBInit();

			// Start the heartbeat
			//
			int port;
			// A port setting that is not an integer falls back to 3306, the MySQL default; this
			// parsed port feeds only the heartbeat, while DBInit puts the raw string into the
			// connection string.
			if (!Int32.TryParse(Globals.MySQLPort, out port))
				port = 3306;
			m_agentStatus = new ReaderUtils.AgentStatus ( Globals.MySQLServer, port, Globals.DatabaseName, Globals.MySQLUserid, Globals.MySQLPassword );
			m_agentStatus.ModuleName = "Elector";
			// Sends an immediate heartbeat for the launch; timerHeartbeat repeats one every 60
			// seconds afterwards.
			m_agentStatus.HeartBeat(true, "Application Launched", 2);

			// Check for upgrades
			//
			this.bgWorkerLoading.RunWorkerAsync();
		}

		/// <summary>
		/// Executes when the form is closing.
		/// </summary>
		private void FormMain_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Sends a final heartbeat, then saves the preferences so checkbox and feed choices
			// made in this session persist.
			m_agentStatus.HeartBeat(false, "Application Closed", 0);

			// Write preferences
			//
			Globals.WritePreferences();
		}

		/// <summary>
		/// Sets the election info fields on the UI.
		/// </summary>
		private void SetElectionInfo()
		{
			// Set date & type fields
			//
			this.textBoxDate.Text		= Globals.electionDate.ToLongDateString();
			// The database name is lower-cased before matching, so "Election_ON" still shows
			// "Ontario Provincial"; any name not listed leaves the type box empty.
			switch(Globals.DatabaseName.ToLower())
			{
				case "election_on":
					this.textBoxType.Text	= "Ontario Provincial";
					break;

				case "election_mb":
					this.textBoxType.Text	= "Manitoba Provincial";
					break;

				case "election_ab":
					this.textBoxType.Text	= "Alberta Provincial";
					break;

				case "election_bc":
					this.textBoxType.Text	= "British Columbia Provincial";
					break;

				case "election_nb":
					this.textBoxType.Text	= "New Brunswick Provincial";
					break;

				case "election_nl":
					this.textBoxType.Text	= "Newfoundland & Labrador Provincial";
					break;

				case "election_ns":
					this.textBoxType.Text	= "Nova Scotia Provincial";
					break;

				case "election_pe":
					this.textBoxType.Text	= "Prince Edward Island Provincial";
					break;

				case "election_qc":
					this.textBoxType.Text	= "Quebec Provincial";
					break;

				case "election_sk":
					this.textBoxType.Text	= "Saskatchewan Provincial";
					break;

				case "election_fed":
					this.textBoxType.Text	= "Federal";
					break;

				default:
					this.textBoxType.Text	= string.Empty;
					break;
			}
		}

		/// <summary>
		/// Executes when the read feed worker is completed.
		/// </summary>
		private void bgWorkerReadFeed_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// Runs on the UI thread once the queue worker stops, whether by cancellation or by an
			// exception that escaped it, and puts the button back into its start state.
			this.btnStartDatafeed.Enabled		= true;
			this.btnStartDatafeed.Text			= "Start Reading Datafeed";
			this.btnStartDatafeed.BackColor		= Color.Lime;

			// The worker also ends on an error it does not catch; the socket read and its reconnect
			// timer stop with it, so the button's next click starts the feed again.
			if (e.Error != null)
				ErrorLog.Log(ErrorLogType.Exception, "bgWorkerReadFeed_DoWork(): " + e.Error.Message);
			// Cleared before cancelling the socket worker so its completion handler sees false and
			// does not restart timerStartSocket.
			m_running = false;
			this.timerStartSocket.Stop();
			// Only sets CancellationPending; the socket loop notices it within about 100 ms, sends
			// its logout record and closes the socket.
			this.bgWorkerReadBuffer.CancelAsync();
			comboBoxConsortiumFeed.Enabled = preferencesToolStripMenuItem.Enabled = true;

			// Disconnect from database
			//
			DBDisconnect();

			this.Cursor = Cursors.Default;
			ErrorLog.Log("Stopped reading datafeed");
		}

		/// <summary>
		/// Executes when the read from socket worker is completed.
		/// </summary>
		private void bgWorkerReadBuffer_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// If the socket read returned because it was unable to connect
			// to the socket, or the feed closed it, create a timer to reconnect after the delay.
			//
			if ( m_running )
				this.timerStartSocket.Start();
		}

		/// <summary>
		/// Reads reports from the selected datafeed socket.
		/// </summary>
		private void bgWorkerReadBuffer_DoWork ( object sender, DoWorkEventArgs e )
		{
			string					ip				= string.Empty;
			int						port			= 0;

            // Indexes 0 and 1 are the manual main and backup hosts on consortiumPort, and 2 and 3
            // are the merge main and backup hosts on consortiumMergePort; any other index leaves
            // the host empty and the port 0, so the connect attempt below fails and is retried.
            switch ( Globals.consortiumIPIndex )
			{
				case 0:
					ip = Globals.consortiumManualMainIP;
					port = Globals.consortiumPort;
					break;
				case 1:
					ip = Globals.consortiumManualBackupIP;
					port = Globals.consortiumPort;
					break;
				case 2:
					ip = Globals.consortiumMergeMainIP;
					port = Globals.consortiumMergePort;
					break;
				case 3:
					ip = Globals.consortiumMergeBackupIP;
					port = Globals.consortiumMergePort;
					break;
				default:
					// Should not reach here
					break;
			}
			
			IPAddress[]				IPs				= Dns.GetHostAddresses(ip);
			// The using disposes the socket on every exit, including the early returns after a
			// failed connect or a closed feed.
			using (Socket			st				= new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
			{
				try
				{
					// Connects by host name; a failure is logged and the method returns, and while
					// m_running is true the completion handler starts the reconnect timer.
					st.Connect(ip, port);
				}
				catch (Exception ex)
				{
					ErrorLog.Log("Could not connect to datafeed - " + ex.Message);
					return;
				}

				// Check connection result
				//
				if (!st.Connected)
				{
					ErrorLog.Log("Could not connect to datafeed");
					return;
				}

				// There might be a message waiting - display it
				//
				string					socketData		= string.Empty;
				// Available is the count of bytes already received, so this reads only what is
				// buffered and never blocks.
				if (st.Available > 0)
				{
					Byte[]				buffer			= new Byte[st.Available];
					st.Receive(buffer);
					socketData = Encoding.ASCII.GetString(buffer);
					ErrorLog.Log(socketData);
				}
				
				// Log in
				//
				string					logInBuffer		= string.Format("[I;{0};{1};E;x]\r\n", Globals.consortiumLogin, Globals.consortiumPassword);
				ErrorLog.Log(string.Format("[I;{0};********;E;x]", Globals.consortiumLogin));
				st.Send(Encoding.ASCII.GetBytes(logInBuffer));

				// Wait a few seconds for log in
				//
				Thread.Sleep(5000);
		        
				// Whatever arrived during the wait is only logged; the login reply is not checked
				// before data is requested.
				if (st.Available > 0)
				{
					Byte[]				buffer			= new Byte[st.Available];
					st.Receive(buffer);
					socketData = Encoding.ASCII.GetString(buffer);
					ErrorLog.Log(socketData);
				}
				
				// Get current data
				//
				socketData = string.Empty;
				// The L request is used up to and on election day; an election date later than
				// today's date switches to the A request.
				string					requestBallotBuffer = "[L;0;x]\r\n";
				if (Globals.electionDate.Date > DateTime.Now.Date)
				{
					// Get advance results!!
					//
					requestBallotBuffer = "[A;0;x]\r\n";
				}
				ErrorLog.Log(requestBallotBuffer);
				st.Send(Encoding.ASCII.GetBytes(requestBallotBuffer));
		        
				// Monitor for a data response
				while (!bgWorkerReadBuffer.CancellationPending)
				{
					// Each pass takes only the bytes already buffered; Trim drops whitespace,
					// including the CR/LF between records, at the ends of the chunk.
					string				latestBuffer		= string.Empty;
					if (st.Available > 0)
					{
						Byte[] buffer = new Byte[st.Available];
						st.Receive(buffer);
						latestBuffer = Encoding.ASCII.GetString(buffer).Trim();
						ErrorLog.Log(ErrorLogType.DebugOnly, string.Format("bgWorkerReadBuffer data received: {0}", latestBuffer) );
					}
					else if (st.Poll(0, SelectMode.SelectRead) && st.Available == 0)
					{
						// Readable with nothing to read means the feed closed the connection. Returning
						// lets RunWorkerCompleted start timerStartSocket, which reconnects.
						ErrorLog.Log("Datafeed connection closed");
						return;
					}

					// Check for data
					//
					if (latestBuffer.Length == 0)
					{
						// Nothing arrived this pass, so sleep 100 ms instead of spinning.
						Thread.Sleep(100);
					}
					else
					{
						// Appended to the leftover text, because a record can be split across
						// reads and its tail may arrive later.
						socketData += latestBuffer;
		                
						try
						{
							// Extracts every complete [ ... ] record from socketData and leaves
							// any incomplete tail for the next read. With no '[' the text cannot
							// start a record and is discarded. A '[' without a following ']' is
							// kept to wait for more data. A ']' before the first '[' means stray
							// text, which is cut up to that '['. For example "7]x[R;...]" has
							// start 3 and end 1, so the first three characters are removed and the
							// next pass finds the whole record.
							int				start				= 0;
							int				end					= 0;
							while (true)
							{
								start = socketData.IndexOf('[');
								end = socketData.IndexOf(']');

								if (start < 0)
								{
									socketData = string.Empty;
									break;
								}
								else if (end < 0)
								{
									break;
								}
								else if (end < start)
								{
									// Something went wrong with the consortium feed - there is extraneous data
									//
									ErrorLog.Log(ErrorLogType.DebugOnly, string.Format("bgWorkerReadBuffer stray chars: {0}", socketData.Substring(0, start)) );

									// The end character came before the start character. Remove it from the buffer.
									//
									socketData = socketData.Remove(0, start);
								}
								else
								{
									// We have at least one complete report which may or may not conatin IND and/or NA columns
									//
									string		report		= socketData.Substring(start + 1, (end - start) - 1);
									// A record needs at least 13 ';'-separated fields; the queue
									// worker reads fields 4, 6 and 7 and the party/vote pairs from
									// field 11 on. For example "a;b;c" splits into 3 fields and is
									// only logged.
									if (report.Split(new char[]{';'}).Length > 12)
									{
										// The time feeds the status bar and the Last Report menu;
										// the queue is consumed by bgWorkerReadFeed_DoWork on
										// another thread.
										Globals.lastReportRead = DateTime.Now;
										Globals.reports.Enqueue(report);
									}
									else
									{
										// This isn't a proper report - there are only 12 fields in [ ]
										//
										ErrorLog.Log(ErrorLogType.DebugOnly, string.Format("bgWorkerReadBuffer invalid report: {0}", report) );
									}

									// Remove the complete report from the socket buffer
									//
									socketData = socketData.Substring(end + 1).Trim();
								}
							}
						}
						catch (Exception ex)
						{
							ErrorLog.Log(ErrorLogType.Exception, "bgWorkerReadBuffer_DoWork(): " + ex.Message);
						}
					}
				}

				// Log out
				//
				logInBuffer = "[F;a]E2\r\n";
				ErrorLog.Log(logInBuffer);
				st.Send(Encoding.ASCII.GetBytes(logInBuffer));
				st.Shutdown(SocketShutdown.Both);
			}
		}

		/// <summary>
		/// Executed when the database read feed worker does work.
		/// </summary>
		private void bgWorkerReadFeed_DoWork(object sender, DoWorkEventArgs e)
		{
			// ridings maps feed riding number to database riding ID. partyLookups maps feed party
			// character to party ID, and partyIDLookups maps the other way.
			Dictionary<string,int>			partyLookups			= new Dictionary<string, int>();
			Dictionary<int,string>			partyIDLookups			= new Dictionary<int, string>();
			Dictionary<int,int>				ridings					= new Dictionary<int,int>();
			// Maps database riding ID to a map from candidate key to candidate ID. The key is the
			// party ID, or a negative sequence number for an extra IND or NA candidate in the same
			// riding.
			Dictionary<int,Dictionary<int,int>>	ridingCandidateLookups	= new Dictionary<int, Dictionary<int, int>>();
			List<int>						parties					= new List<int>();

			// Build the election date in MySQL format
			//
			string					electionDate		= string.Format("{0}-{1:00}-{2:00}", Globals.electionDate.Year, Globals.electionDate.Month, Globals.electionDate.Day);
			ErrorLog.Log("election date: " + electionDate);

			// Setup commands for reuse
			//
			using (MySqlCommand commandUpdateCandidateVotes = new MySqlCommand("UPDATE elc_candidates SET cnd_votes = @votes WHERE ID = @id", m_dbConn))
			{
				using (MySqlCommand commandUpdateRiding = new MySqlCommand("UPDATE elc_riding SET rdg_pollsreporting=@pollsReported, rdg_totalpolls=@totalPolls WHERE ID=@id", m_dbConn))
				{
					// Also stored in the field so UpdatePartyTotals can run it; the finally below
					// disposes it, while the other two commands are disposed by their using
					// blocks.
					MySqlCommand commandUpdatePartyLeading = m_dbCommandUpdatePartyLeading = new MySqlCommand("UPDATE elc_party SET prt_leading = @leading WHERE ID = @id", m_dbConn);

					try
					{
						// Prepare the statements we are going to use
						//
						commandUpdateCandidateVotes.Parameters.AddWithValue("@votes", 0);
						commandUpdateCandidateVotes.Parameters.AddWithValue("@id", 0);
						commandUpdateCandidateVotes.Prepare();

						commandUpdateRiding.Parameters.AddWithValue("@pollsReported", 0);
						commandUpdateRiding.Parameters.AddWithValue("@totalPolls", 0);
						commandUpdateRiding.Parameters.AddWithValue("@id", 0);
						commandUpdateRiding.Prepare();

						commandUpdatePartyLeading.Parameters.AddWithValue("@leading", 0);
						commandUpdatePartyLeading.Parameters.AddWithValue("@id", 0);
						commandUpdatePartyLeading.Prepare();

						// Get riding lookups
						//
						// We get the riding lookups here because:
						//		- In eC we need ridingdatafeedid as consortiums' lookups are riding numbers, not ridingIDs
						//		- The partyLeadings lookup needs to be initialized to the right size up front based on number of ridings
						//
						try
						{
							m_dbCommand.CommandText = "SELECT ID, rdg_datafeedID FROM elc_riding WHERE rdg_date = @date";
							m_dbCommand.Parameters.Clear();
							m_dbCommand.Parameters.AddWithValue("@date", electionDate);
							ErrorLog.Log(m_dbCommand.CommandText);
							using (MySqlDataReader	reader		= m_dbCommand.ExecuteReader())
							{
								while (reader.Read())
								{
									int ridingID = reader.GetInt32(0);
									int datafeedRidingID = reader.GetInt32(1);
									// Keyed by the feed's riding number, because reports name
									// ridings by that number rather than by database ID.
									ridings.Add(datafeedRidingID, ridingID);
								}
							}
						}
						catch (Exception ex)
						{
							ErrorLog.Log(ErrorLogType.Exception, "bgWorkerReadFeed_DoWork(): " + ex.Message);
						}

						// Get party lookups
						//
						try
						{
							m_dbCommand.CommandText = "SELECT ID, prt_datafeedChar, prt_name_short_1 FROM elc_party WHERE prt_date = @date";
							m_dbCommand.Parameters.Clear();
							m_dbCommand.Parameters.AddWithValue("@date", electionDate);
							ErrorLog.Log(m_dbCommand.CommandText);
							using (MySqlDataReader	reader		= m_dbCommand.ExecuteReader())
							{
								while (reader.Read())
								{
									int partyID			= reader.GetInt32(0);
									// When prt_datafeedChar is NULL the short party name stands in
									// as the feed character; both maps use Add, so two parties
									// with the same character end the lookup with an exception.
									string datafeedChar	= reader.GetString(2);
									if (!reader.IsDBNull(1))
										datafeedChar	= reader.GetString(1);
									partyLookups.Add(datafeedChar, partyID);
									partyIDLookups.Add(partyID, datafeedChar);
								}
							}
						}
						catch (Exception ex)
						{
							ErrorLog.Log(ErrorLogType.Exception, "bgWorkerReadFeed_DoWork(): " + ex.Message);
						}

						// Get party IDs
						//
						try
						{
							m_dbCommand.CommandText = "SELECT ID FROM elc_party WHERE prt_date = @date";
							m_dbCommand.Parameters.Clear();
							m_dbCommand.Parameters.AddWithValue("@date", electionDate);
							ErrorLog.Log(m_dbCommand.CommandText);
							using (MySqlDataReader	reader		= m_dbCommand.ExecuteReader())
							{
								while (reader.Read())
								{
									parties.Add(reader.GetInt32(0));
								}
							}
						}
						catch (Exception ex)
						{
							ErrorLog.Log(ErrorLogType.Exception, "bgWorkerReadFeed_DoWork(): " + ex.Message);
						}

						// Get candidate IDs
						//
						try
						{
							// Within one riding, the first candidate of each party is keyed by its
							// party ID. Later IND candidates get -1, -2 and so on, and later NA
							// candidates get -10, -11 and so on. Ordering by riding, then last and
							// first name, fixes which candidate receives which key. For example,
							// three IND candidates sorted by name are keyed partyID, -1 and -2.
							int indSeq = 0;
							int naSeq = -9;
							m_dbCommand.CommandText = "SELECT ID, cnd_ridingID, cnd_partyID FROM elc_candidates WHERE cnd_date = @date ORDER BY cnd_ridingID, cnd_lastname, cnd_firstname";
							m_dbCommand.Parameters.Clear();
							m_dbCommand.Parameters.AddWithValue("@date", electionDate);
							ErrorLog.Log(m_dbCommand.CommandText);
							using (MySqlDataReader	reader		= m_dbCommand.ExecuteReader())
							{
								int					currentRidingID	= 0;
								while (reader.Read())
								{
									int candidateID = reader.GetInt32(0);
									int ridingID = reader.GetInt32(1);
									// Rows are sorted by riding, so a new riding ID means the
									// sequence counters start over.
									if (ridingID != currentRidingID)
									{
										currentRidingID = ridingID;
										indSeq = 0;	// Reset the sequence numbering for this riding
										naSeq = -9;
									}
									int partyID = reader.GetInt32(2);
									if (ridingCandidateLookups.ContainsKey(ridingID))
									{
										// If this is an independent candidate or an NA candidate, they could already be in the lookup
										//
										if (ridingCandidateLookups[ridingID].ContainsKey(partyID))
										{
											// A repeated candidate from any party other than IND
											// or NA gets no entry, so only the first by name order
											// of that party can be matched.
											if (partyIDLookups[partyID] == "IND")
											{
												indSeq--;
												ridingCandidateLookups[ridingID].Add(indSeq, candidateID);
											}
											else if (partyIDLookups[partyID] == "NA")
											{
												naSeq--;
												ridingCandidateLookups[ridingID].Add(naSeq, candidateID);
											}
										}
										else
										{
											ridingCandidateLookups[ridingID].Add(partyID, candidateID);
										}
									}
									else
									{
										Dictionary<int,int> candidateLookup = new Dictionary<int, int>();
										candidateLookup.Add(partyID, candidateID);
										ridingCandidateLookups.Add(ridingID, candidateLookup);
									}
								}
							}
						}
						catch (Exception ex)
						{
							ErrorLog.Log(ErrorLogType.Exception, "bgWorkerReadFeed_DoWork(): " + ex.Message);
						}

						// Seeds each riding's leader from the votes already stored and primes
						// m_prevPartyTotals; the returned map is keyed by feed riding number, like
						// ridings.
						Dictionary<int,string> partyLeadings = GetCurrentState(partyIDLookups, ridings, parties);

						// Read the queue of reports forever, or until the worker thread is cancelled
						//
						while (!bgWorkerReadFeed.CancellationPending)
						{
							if (Globals.reports.Count == 0)
							{
								Thread.Sleep(100);
							}
							else
							{
								// Take the next report and parse it
								//
								string report = Globals.reports.Dequeue();
								ErrorLog.Log(ErrorLogType.DebugOnly, string.Format("Report Queue: {0}", Globals.reports.Count));
								// Fields used: [4] feed riding number, [6] polls reported, [7]
								// total polls, and from [11] on, alternating party character and
								// vote count.
								string[] reportFields = report.Split(';');
								int		ridingID		= 0;
								int		dbRidingID		= 0;
								int		totalPolls		= 0;
								int		pollsReported	= 0;
								// Look up the riding ID
								//
								Int32.TryParse(reportFields[4], out ridingID);
								if (ridings.TryGetValue(ridingID, out dbRidingID))
								{
									ErrorLog.Log(ErrorLogType.DebugOnly, string.Format("Report for riding: {0}", ridingID));
									ErrorLog.Log(ErrorLogType.DebugOnly, string.Format("[{0}]", report));
									Int32.TryParse(reportFields[6], out pollsReported);
									Int32.TryParse(reportFields[7], out totalPolls);

									// One transaction per report. Failures inside the try blocks
									// below are logged and the commit still runs with whatever
									// succeeded. An exception that escapes leaves the using
									// without Commit, so the transaction rolls back and the worker
									// ends.
									using (MySqlTransaction transaction = m_dbConn.BeginTransaction())
									{
										// Update polls
										//
										if (Globals.updatePolls)
										{
											try
											{
												commandUpdateRiding.Parameters["@pollsReported"].Value	= pollsReported;
												commandUpdateRiding.Parameters["@totalPolls"].Value		= totalPolls;
												commandUpdateRiding.Parameters["@id"].Value				= dbRidingID;
												commandUpdateRiding.ExecuteNonQuery();
											}
											catch (Exception ex)
											{
												ErrorLog.Log(ErrorLogType.Exception, "bgWorkerReadFeed_DoWork(): " + ex.Message);
											}
										}

										// Write data to timeline tables
										//
										int reportID = 0;
										// This insert has no try of its own; a failure rolls back
										// the report's transaction as described above and ends the
										// worker, whose completion handler logs it and stops the
										// feed.
										if (Globals.writeTimelineData)
										{
											m_dbCommand.CommandText = "INSERT INTO datafeed_report (ridingID, pollsReported, electionDate) VALUES (@ridingID, @pollsReported, @electionDate)";
											m_dbCommand.Parameters.Clear();
											m_dbCommand.Parameters.AddWithValue("@ridingID", dbRidingID);
											m_dbCommand.Parameters.AddWithValue("@pollsReported", pollsReported);
											m_dbCommand.Parameters.AddWithValue("@electionDate", Globals.electionDate.ToString(MYSQL_DATETIME_FORMAT));
											m_dbCommand.ExecuteNonQuery();
											// LastInsertedId is a long cast to int; reportID stays
											// 0 when timeline data is off, and candidate timeline
											// rows are only written when it is non-zero.
											reportID = (int)m_dbCommand.LastInsertedId;
										}

										// Update all candidate votes
										//
										string leadingPartyChar = string.Empty;
										int leadingPartyVotes = 0;
										try
										{
											// Both counters drop by one at each IND or NA entry in
											// the report. The first entry gives 0, which keeps the
											// plain party ID key. The second IND gives -1, and the
											// second NA gives -1 - 9 = -10. These match the keys
											// assigned in the candidate lookup.
											int indCounter = 1;
											int naCounter = 1;
											// Steps through (character, votes) pairs; the index+1
											// check guarantees a votes field. With 15 fields the
											// pairs are (11,12) and (13,14), and index 15 stops
											// the loop.
											for (int index = 11; (index + 1) < reportFields.Length; index++)
											{
												// Get the next character - and skip it
												string nextChar = reportFields[index];
												if (nextChar == "IND")
													indCounter--;
												if (nextChar == "NA")
													naCounter--;
												index++;
												int partyID = 0;
												if (partyLookups.TryGetValue(nextChar, out partyID))
												{
													int votes = 0;
													Int32.TryParse(reportFields[index], out votes);
													// Only parties found in partyLookups compete. A
													// higher count takes the lead and an equal count
													// clears it as a tie. For example, 100, 100, 90 ends
													// with no leader, while 100, 100, 120 restores a
													// leader. A first party with 0 votes also clears it,
													// so all-zero ridings have no leader.
													if (votes > leadingPartyVotes)
													{
														leadingPartyChar = nextChar;
														leadingPartyVotes = votes;
													}
													else if (votes == leadingPartyVotes)
													{
														leadingPartyChar = string.Empty;
													}
													int candidateID = 0;
													try
													{
														// Look up the candidate ID
														//
														Dictionary<int, int> candidateParties = null;
														if (ridingCandidateLookups.TryGetValue(dbRidingID, out candidateParties))
														{
															// Turns the IND/NA counters into the negative keys
															// described above; the first IND or NA in a report
															// keeps its party ID key.
															if (nextChar == "IND" && indCounter < 0)
																partyID = indCounter;
															if (nextChar == "NA" && naCounter < 0)
																partyID = naCounter - 9;
															// A candidate with no matching key is skipped
															// without any log entry.
															if (candidateParties.TryGetValue(partyID, out candidateID))
															{
																commandUpdateCandidateVotes.Parameters["@votes"].Value = votes;
																commandUpdateCandidateVotes.Parameters["@id"].Value = candidateID;
																commandUpdateCandidateVotes.ExecuteNonQuery();
																if (Globals.writeTimelineData && reportID != 0)
																{
																	m_dbCommand.CommandText = "INSERT INTO datafeed_report_candidate (datafeed_reportID, candidateID, votes) VALUES (@reportID, @candidateID, @votes)";
																	m_dbCommand.Parameters.Clear();
																	m_dbCommand.Parameters.AddWithValue("@reportID", reportID);
																	m_dbCommand.Parameters.AddWithValue("@candidateID", candidateID);
																	m_dbCommand.Parameters.AddWithValue("@votes", votes);
																	m_dbCommand.ExecuteNonQuery();
																}
															}
														}
													}
													catch (Exception ex)
													{
														ErrorLog.Log(ErrorLogType.Exception, "bgWorkerReadFeed_DoWork(): " + ex.Message);
													}
												}
											}
										}
										catch (Exception ex)
										{
											ErrorLog.Log("ErrorLogType.Exception, bgWorkerReadFeed_DoWork(): " + ex.Message);
										}

										// Declare winner in riding
										//
										try
										{
											// Polls equal to total also holds when both fields are
											// 0 or unparsable. A riding with a tie or no votes
											// gets no declaration.
											if (Globals.declareElected &&
												pollsReported == totalPolls &&
												leadingPartyChar.Length > 0)
											{
												// Every candidate of the leading party in the riding
												// is flagged, so an IND lead flags all IND
												// candidates there.
												int partyID = partyLookups[leadingPartyChar];
												m_dbCommand.Parameters.Clear();
												m_dbCommand.Parameters.AddWithValue("@partyID", partyID);
												m_dbCommand.Parameters.AddWithValue("@ridingID", dbRidingID);
												m_dbCommand.CommandText = "UPDATE elc_candidates SET cnd_elected = 1 WHERE cnd_partyID = @partyID AND cnd_ridingID = @ridingID";
												m_dbCommand.ExecuteNonQuery();
												m_dbCommand.CommandText = "UPDATE elc_riding SET rdg_elected_partyID = @partyID WHERE id = @ridingID";
												m_dbCommand.ExecuteNonQuery();
											}
										}
										catch (Exception ex)
										{
											ErrorLog.Log(ErrorLogType.Exception, "bgWorkerReadFeed_DoWork(): " + ex.Message);
										}

										// Log tie
										//
										if (leadingPartyChar.Length == 0)
										{
											ErrorLog.Log(ErrorLogType.DebugOnly, "Tie in riding " + ridingID.ToString());
										}

										// Recalculate party totals if leading party has changed
										//
										if (leadingPartyChar.Length > 0)
										{
											// ridingID is a feed number already found in ridings,
											// and GetCurrentState gave every such number an entry,
											// so the indexer has the key. Totals are recounted
											// only when the riding's leader changes.
											if (leadingPartyChar != partyLeadings[ridingID])
											{
												partyLeadings[ridingID] = leadingPartyChar;
												this.UpdatePartyTotals(partyLookups, partyLeadings, parties, partyIDLookups);
											}
										}
										else if (partyLeadings[ridingID].Length > 0)
										{
											// Here, string.Empty is tied which was not what is reflected in the party totals
											//
											partyLeadings[ridingID] = leadingPartyChar;
											// A riding that had a leader is now tied, so its seat
											// leaves the totals.
											this.UpdatePartyTotals(partyLookups, partyLeadings, parties, partyIDLookups);
										}

										// Save data
										//
										transaction.Commit();
									}
								}
							}
						}
					}
					finally
					{
						// Disposes the command that m_dbCommandUpdatePartyLeading still
						// references; UpdatePartyTotals can only use it while this worker runs.
						commandUpdatePartyLeading.Dispose();
					}
				}
			}
		}

		/// <summary>
		/// Updates the running totals for each party.
		/// </summary>
		/// <param name="partyLookups">A dictionary indexed by party character returning the database party ID.</param>
		/// <param name="partyLeadings">A list of parties leading in each riding indexed by riding ID.</param>
		/// <param name="parties">A list of all parties.</param>
		private void UpdatePartyTotals(Dictionary<string,int> partyLookups, Dictionary<int,string> partyLeadings, List<int> parties, Dictionary<int, string> partyIDLookups)
		{
			// Recounts from scratch: every party starts at 0 and each riding with a leader adds
			// one. For example, leaders {1:"L", 2:"L", 3:""} give L a count of 2 and every other
			// party 0.
			Dictionary<int,int>			partyTotals		= new Dictionary<int, int>();
			foreach (int party in parties)
			{
				partyTotals.Add(party, 0);
			}
			foreach (int riding in partyLeadings.Keys)
			{
				if (partyLeadings[riding].Length > 0)
				{
					++partyTotals[partyLookups[partyLeadings[riding]]];
				}
			}

			try
			{
				// Write the party totals in eC
				//
				foreach (int party in partyTotals.Keys)
				{
					try
					{
						int leading = partyTotals[party];
						// Writes only changed or new counts; with a previous L of 1 and a new L of
						// 2, only L is written.
						if ((this.m_prevPartyTotals.ContainsKey(party) && leading != this.m_prevPartyTotals[party]) || !this.m_prevPartyTotals.ContainsKey(party))
						{
							// Uses the prepared command from the running queue worker, on the same
							// connection.
							this.m_dbCommandUpdatePartyLeading.Parameters["@leading"].Value = leading;
							this.m_dbCommandUpdatePartyLeading.Parameters["@id"].Value = party;
							this.m_dbCommandUpdatePartyLeading.ExecuteNonQuery();
							ErrorLog.Log(ErrorLogType.DebugOnly, string.Format("Party totals update. Party: {0}, Leading: {1}", partyIDLookups[party], leading));
						}
					}
					catch (Exception ex)
					{
						ErrorLog.Log(ErrorLogType.Exception, "CalculatePartyTotals(): " + ex.Message);
					}
				}
			}
			catch (Exception ex)
			{
				ErrorLog.Log(ErrorLogType.Exception, "CalculatePartyTotals(): " + ex.Message);
				return;
			}

			// Stored even when a single party's write failed, so that party is written again only
			// after its count changes once more.
			this.m_prevPartyTotals = partyTotals;
		}

		/// <summary>
		/// Works out the current leader of each riding from the votes already in elc_candidates and
		/// seeds m_prevPartyTotals with the resulting counts. Returns a map from feed riding number
		/// to party character, or an empty string for a riding with no leader. It needs the lookups
		/// built and m_dbCommand on an open connection.
		/// </summary>
		private Dictionary<int,string> GetCurrentState(Dictionary<int,string> partyIDLookups, Dictionary<int,int> ridings, List<int> parties)
		{
			Dictionary<int,string> partyLeadings = new Dictionary<int,string>();
			Dictionary<int,int> partyTotals = new Dictionary<int, int>();
			foreach (int party in parties)
			{
				partyTotals.Add(party, 0);
			}
			foreach (int ridingFeedID in ridings.Keys)
			{
				// Every riding starts with no leader, so later indexer lookups by feed number
				// always find a key.
				partyLeadings.Add(ridingFeedID, string.Empty);
			}

			try
			{
				// Iterate through the ridings
				//
				foreach (int ridingFeedID in ridings.Keys)
				{
					// Get the top 2 candidates in the riding
					//
					this.m_dbCommand.CommandText = "SELECT cnd_partyID, cnd_votes FROM elc_candidates WHERE cnd_ridingID = @ridingID ORDER BY cnd_votes DESC LIMIT 2";
					this.m_dbCommand.Parameters.Clear();
					this.m_dbCommand.Parameters.AddWithValue("@ridingID", ridings[ridingFeedID]);
					using (MySqlDataReader reader = this.m_dbCommand.ExecuteReader())
					{
						if (reader.Read())
						{
							int first		= reader.GetInt32(0);
							int firstvotes	= reader.GetInt32(1);

							// Check for no votes in riding
							//
							if (firstvotes == 0)
							{
								// This riding has no votes - skip it
								//
								reader.Close();
								continue;
							}

							if (reader.Read())
							{
								// A second-place count equal to the first is a tie, so the riding
								// has no leader.
								int second = reader.GetInt32(1);
								if (second == firstvotes)
								{
									// Tie, no-one is leading
									//
									reader.Close();
									continue;
								}
							}

							partyTotals[first]++;
							partyLeadings[ridingFeedID] = partyIDLookups[first];
						}
					}
				}
			}
			catch (Exception ex)
			{
				ErrorLog.Log(ErrorLogType.Exception, "GetCurrentState(): " + ex.Message);
			}
			
			// The seed counts are not written, so the first UpdatePartyTotals call writes only
			// parties whose counts differ from this state.
			this.m_prevPartyTotals = partyTotals;
			return partyLeadings;
		}

		/// <summary>
		/// Executes when the start datafeed button is clicked.
		/// </summary>
		private void btnStartDatafeed_Click(object sender, EventArgs e)
		{
			// Toggles: a running feed is stopped, otherwise one is started. The button stays
			// disabled until the queue worker's completion handler re-enables it.
			if (m_running)
			{
				m_running = false;
				this.btnStartDatafeed.Enabled = false;
				// Stop the timer which will try to restart the socket read if it was running
				// (ie. stop button was clicked during the delay between cxn attempts)
				//
				this.timerStartSocket.Stop();
				this.bgWorkerReadFeed.CancelAsync();
				this.bgWorkerReadBuffer.CancelAsync();
			}
			else
			{
				// Clear queue
				//
				Globals.reports.Clear();

				// The connection must be open before the queue worker starts, because the worker
				// prepares its statements on it immediately.
				if (!this.DBConnect())
				{
					MessageBox.Show("Error connecting to database");
					return;
				}

				try
				{
					// RunWorkerAsync throws while a worker is still busy, for example a socket
					// worker from an earlier run that has not finished; the catch undoes the
					// start.
					this.bgWorkerReadFeed.RunWorkerAsync();
					this.bgWorkerReadBuffer.RunWorkerAsync();
				}
				catch (Exception ex)
				{
					ErrorLog.Log(ex.Message);
					this.DBDisconnect();
					this.bgWorkerReadFeed.CancelAsync();
					this.bgWorkerReadBuffer.CancelAsync();
					MessageBox.Show("Error starting feed. Please try again.");
					return;
				}

				// Restarting the clock makes the status bar show the start time until the first
				// report arrives.
				Globals.lastReportRead = DateTime.Now;
				ErrorLog.Log("Started reading the datafeed");
				this.btnStartDatafeed.BackColor = Color.Tomato;
				this.btnStartDatafeed.Text = "Stop Reading Datafeed";
				m_running = true;
				comboBoxConsortiumFeed.Enabled = true;
			}

			// Locks the feed choice and preferences while running and unlocks them when stopped;
			// the early returns above skip this.
			comboBoxConsortiumFeed.Enabled = preferencesToolStripMenuItem.Enabled = !m_running;
		}

		/// <summary>
		/// Creates the data connection objects.
		/// </summary>
		private void DBInit()
		{
			// The builder quotes a user id or password that holds a ';' or a quote.
			MySqlConnectionStringBuilder connString = new MySqlConnectionStringBuilder("data source=" + Globals.MySQLServer + ";database=" + Globals.DatabaseName + ";port=" + Globals.MySQLPort + ";Connect Timeout=30;Default Command Timeout=60;CharSet=utf8mb4");
			// Setting credentials through the builder keeps them intact inside the connection
			// string.
			connString.UserID = Globals.MySQLUserid;
			connString.Password = Globals.MySQLPassword;
			m_dbConn = new MySqlConnection(connString.ConnectionString);
			m_dbCommand.CommandType = CommandType.Text;
			// The shared command follows the new connection; the party-leading command is created
			// per run, so it needs no reattaching.
			m_dbCommand.Connection = m_dbConn;
		}

		/// <summary>
		/// Connect to the database.
		/// </summary>
		/// <returns></returns>
		private bool DBConnect()
		{
			// Connect
			//
			try
			{
				// Opens only when not already open, so a later start reuses a connection that is
				// still open; on failure it logs and returns false.
				if (this.m_dbConn.State != ConnectionState.Open)
					this.m_dbConn.Open();
			}
			catch (Exception ex)
			{
				ErrorLog.Log(ErrorLogType.Exception, $"Error connecting to the server: {ex.Message}");
				return false;
			}

			return true;
		}

		/// <summary>
		/// Disconnect from the database.
		/// </summary>
		/// <returns></returns>
		public bool DBDisconnect()
		{
			// Disconnect
			//
			try
			{
				// Returns false after logging if closing throws.
				this.m_dbConn.Close();
			}
			catch (Exception ex)
			{
				ErrorLog.Log(ErrorLogType.Exception, $"Error disconnecting to the server: {ex.Message}");
				return false;
			}

			return true;
		}

		/// <summary>
		/// Executes when the update polls checkbox value is changed.
		/// </summary>
		private void checkBoxUpdatePolls_CheckedChanged(object sender, EventArgs e)
		{
			// The queue worker reads this flag for each report, so a change while running applies
			// from the next report.
			Globals.updatePolls = this.checkBoxUpdatePolls.Checked;
		}

		/// <summary>
		/// Executes when the declare elected checkbox value is changed.
		/// </summary>
		private void checkBoxDeclareElected_CheckedChanged(object sender, EventArgs e)
		{
			// Read per report as well; it only gates the elected updates.
			Globals.declareElected = this.checkBoxDeclareElected.Checked;
		}

		/// <summary>
		/// Executes when the consortium feed index changes.
		/// </summary>
		private void comboBoxConsortiumFeed_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Read each time the socket worker starts, including reconnects; the combo box is
			// disabled while running.
			Globals.consortiumIPIndex = this.comboBoxConsortiumFeed.SelectedIndex;
		}

		/// <summary>
		/// Executes on the menu item File > Preferences.
		/// </summary>
		private void menuItemPrefs_Click(object sender, EventArgs e)
		{
			FormPrefs frmPrefs = new FormPrefs();
			// Settings are applied only when the dialog returns OK.
			if (frmPrefs.ShowDialog() == DialogResult.OK)
			{
				// Update UI
				//
				this.SetElectionInfo();

				// Persist
				//
				Globals.WritePreferences();
				// The connection is rebuilt from the new settings; the menu is disabled while
				// running, so no run uses the connection when it is replaced.
				this.DBInit();

				// Restart the heartbeat
				//
				int port;
				if (!Int32.TryParse(Globals.MySQLPort, out port))
					port = 3306;
				// No heartbeat is sent here; the next timerHeartbeat tick uses the new settings.
				m_agentStatus = new ReaderUtils.AgentStatus ( Globals.MySQLServer, port, Globals.DatabaseName, Globals.MySQLUserid, Globals.MySQLPassword );
				m_agentStatus.ModuleName = "Elector";
			}
		}

		/// <summary>
		/// Executes on the menu item File > Exit.
		/// </summary>
		private void exitToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Closing raises FormClosed, which sends the final heartbeat and saves the
			// preferences.
			this.Close();
		}

		/// <summary>
		/// Executes on the menu item Help > Diagnostics > Read Log.
		/// </summary>
		private void readLogToolStripMenuItem_Click ( object sender, EventArgs e )
		{
			ErrorLog.ShowCurrentLog();
		}

		/// <summary>
		/// Executes on the menu item Help > Diagnostics > Clear Log.
		/// </summary>
		private void clearLogToolStripMenuItem_Click ( object sender, EventArgs e )
		{
			ErrorLog.ClearCurrentLog();
		}

		/// <summary>
		/// Executes on the menu item Help > Diagnostics > Report A Bug.
		/// </summary>
		private void reportABugToolStripMenuItem_Click ( object sender, EventArgs e )
		{
			// Process.Start with a web address hands it to the shell, which opens the default
			// browser.
			System.Diagnostics.Process.Start("http://support.vendor.example");
		}

		/// <summary>
		/// Executes on the menu item Help > Contact SelveTra.
		/// </summary>
		private void contactSelveTraToolStripMenuItem_Click ( object sender, EventArgs e )
		{
			System.Diagnostics.Process.Start("http://www.vendor.example/Company/Contact-Us");
		}

		/// <summary>
		/// Executes on the menu item Help > Release Notes.
		/// </summary>
		private void releaseNotesToolStripMenuItem_Click ( object sender, EventArgs e )
		{
			System.Diagnostics.Process.Start("https://wiki.vendor.example/wiki/display/EL/Consortium+Parser+Release+Notes");
		}

		/// <summary>
		/// Executes on the menu item Help > About.
		/// </summary>
		private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
		{
			FormAbout frmAbout = new FormAbout();
			frmAbout.ShowDialog();
		}

		/// <summary>
		/// Executes on the menu item Help > Diagnostics > Report Queue.
		/// </summary>
		private void reportQueueToolStripMenuItem_Click ( object sender, EventArgs e )
		{
			// Shows how many reports are waiting for the queue worker.
			MessageBox.Show(Globals.reports.Count.ToString());
		}

		/// <summary>
		/// Executes when the restart socket timer ticks.
		/// </summary>
		private void timerStartSocket_Tick ( object sender, EventArgs e )
		{
			// The timer is stopped before the restart, so each completed socket session leads to
			// one reconnect. If the worker is still busy, the next tick tries again.
			if (!this.bgWorkerReadBuffer.IsBusy)
			{
				this.timerStartSocket.Stop();
				this.bgWorkerReadBuffer.RunWorkerAsync();
			}
		}

		/// <summary>
		/// Executes on the menu item Help > Diagnostics > Last Report.
		/// </summary>
		private void lastReportToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Shows the time of the last accepted report, or of the last start if none has arrived
			// since.
			MessageBox.Show(string.Format("Last report received: {0}", Globals.lastReportRead.ToLongTimeString()));
		}

		/// <summary>
		/// Executes when the timer ticks to update the status bar.
		/// </summary>
		private void timerStatus_Tick(object sender, EventArgs e)
		{
			// This text is also what the heartbeat sends while running.
			this.toolStripStatusLabel.Text = m_running? string.Format("Report Queue: {0}, Last Report: {1} (Updated every 10 seconds)", Globals.reports.Count, Globals.lastReportRead.ToLongTimeString()) : string.Empty;
		}

		/// <summary>
		/// Every 60 seconds, sends the status-bar text while running and an idle message otherwise.
		/// </summary>
		private void timerHeartbeat_Tick ( object sender, EventArgs e )
		{
			if ( m_running )
			{
				m_agentStatus.HeartBeat(true, this.toolStripStatusLabel.Text, 2);
			}
			else
			{
				m_agentStatus.HeartBeat(true, "Application Idle", 2);
			}
		}

		/// <summary>
		/// Executes when the worker is doing work.
		/// </summary>
		private void bgWorkerLoading_DoWork(object sender, DoWorkEventArgs e)
		{
			// Runs on a worker thread so the update check does not block the UI; the results pass
			// to the completion handler through the fields.
			m_upToDate = CheckForUpdates.IsUpToDate ( Application.ProductName, Application.ProductVersion );
			if ( m_upToDate == false )
				m_currentVersion = CheckForUpdates.GetCurrentVersion ( Application.ProductName );
		}

		/// <summary>
		/// Executes when the worker has finished.
		/// </summary>
		private void bgWorkerLoading_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// The label is made a link only when a newer version is known; an empty current
			// version is read as the product being absent from the update database.
			this.toolStripStatusLabelCheckForUpdates.IsLink = false;
			if (m_upToDate == false)
			{
				if (m_currentVersion.Length == 0)
				{
					this.toolStripStatusLabelCheckForUpdates.Text = string.Format ( "{0} is not in the Check For Updates database", Application.ProductName );
				}
				else
				{
					this.toolStripStatusLabelCheckForUpdates.IsLink = true;
					this.toolStripStatusLabelCheckForUpdates.Text = string.Format("An update is available for {0}", Application.ProductName );
				}
			}
			else
			{
				this.toolStripStatusLabelCheckForUpdates.Text = string.Format("{0} is up-to-date", Application.ProductName );
			}
		}

		/// <summary>
		/// Same check as bgWorkerLoading but run synchronously on the UI thread, with the result
		/// also shown in a message box.
		/// </summary>
		private void checkForUpdatesToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Check for upgrades
			//
			this.toolStripStatusLabelCheckForUpdates.IsLink = false;
			if (CheckForUpdates.IsUpToDate(Application.ProductName, Application.ProductVersion) == false)
			{
				if (CheckForUpdates.GetCurrentVersion(Application.ProductName).Length == 0)
				{
					this.toolStripStatusLabelCheckForUpdates.Text = string.Format ( "{0} is not in the Check For Updates database", Application.ProductName );
				}
				else
				{
					this.toolStripStatusLabelCheckForUpdates.IsLink = true;
					this.toolStripStatusLabelCheckForUpdates.Text = string.Format("An update is available for {0}", Application.ProductName);
				}
			}
			else
			{
				this.toolStripStatusLabelCheckForUpdates.Text = string.Format("{0} is up-to-date", Application.ProductName);
			}
			MessageBox.Show(this.toolStripStatusLabelCheckForUpdates.Text);
		}

		/// <summary>
		/// Executes when the Check For Updates label is clicked.
		/// </summary>
		private void toolStripStatusLabelCheckForUpdates_Click(object sender, EventArgs e)
		{
			// Only acts when the label is a link; a failure to start the installer download is
			// shown rather than thrown.
			if (this.toolStripStatusLabelCheckForUpdates.IsLink)
			{
				try
				{
					System.Diagnostics.Process.Start(CheckForUpdates.GetInstallerURL(Application.ProductName));
				}
				catch (Exception ex)
				{
					MessageBox.Show(String.Format("Trouble downloading new build: {0}", ex.Message));
				}
			}
		}

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Disposes the timers and tooltip registered in components, then the form itself.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
			this.btnStartDatafeed = new System.Windows.Forms.Button();
			this.bgWorkerReadFeed = new System.ComponentModel.BackgroundWorker();
			this.checkBoxUpdatePolls = new System.Windows.Forms.CheckBox();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.checkBoxDeclareElected = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.textBoxDate = new System.Windows.Forms.TextBox();
			this.textBoxType = new System.Windows.Forms.TextBox();
			this.bgWorkerReadBuffer = new System.ComponentModel.BackgroundWorker();
			this.label3 = new System.Windows.Forms.Label();
			this.comboBoxConsortiumFeed = new System.Windows.Forms.ComboBox();
			this.menuStrip = new System.Windows.Forms.MenuStrip();
			this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.preferencesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.diagnosticsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.readLogToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.clearLogToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.reportABugToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.reportQueueToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.lastReportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.checkForUpdatesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.contactSelveTraToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.releaseNotesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.timerStartSocket = new System.Windows.Forms.Timer(this.components);
			this.statusStrip = new System.Windows.Forms.StatusStrip();
			this.toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.toolStripStatusLabelCheckForUpdates = new System.Windows.Forms.ToolStripStatusLabel();
			this.timerStatus = new System.Windows.Forms.Timer(this.components);
			this.timerHeartbeat = new System.Windows.Forms.Timer(this.components);
			this.bgWorkerLoading = new System.ComponentModel.BackgroundWorker();
			this.menuStrip.SuspendLayout();
			this.statusStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnStartDatafeed
			// 
			this.btnStartDatafeed.BackColor = System.Drawing.Color.Lime;
			this.btnStartDatafeed.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnStartDatafeed.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnStartDatafeed.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnStartDatafeed.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnStartDatafeed.Location = new System.Drawing.Point(395, 35);
			this.btnStartDatafeed.Name = "btnStartDatafeed";
			this.btnStartDatafeed.Size = new System.Drawing.Size(307, 53);
			this.btnStartDatafeed.TabIndex = 8;
			this.btnStartDatafeed.TabStop = false;
			this.btnStartDatafeed.Text = "Start Reading Datafeed";
			this.btnStartDatafeed.UseVisualStyleBackColor = false;
			this.btnStartDatafeed.Click += new System.EventHandler(this.btnStartDatafeed_Click);
			// 
			// bgWorkerReadFeed
			// 
			this.bgWorkerReadFeed.WorkerSupportsCancellation = true;
			this.bgWorkerReadFeed.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorkerReadFeed_DoWork);
			this.bgWorkerReadFeed.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgWorkerReadFeed_RunWorkerCompleted);
			// 
			// checkBoxUpdatePolls
			// 
			this.checkBoxUpdatePolls.AutoSize = true;
			this.checkBoxUpdatePolls.BackColor = System.Drawing.Color.Transparent;
			this.checkBoxUpdatePolls.Checked = true;
			this.checkBoxUpdatePolls.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxUpdatePolls.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.checkBoxUpdatePolls.Location = new System.Drawing.Point(395, 107);
			this.checkBoxUpdatePolls.Name = "checkBoxUpdatePolls";
			this.checkBoxUpdatePolls.Size = new System.Drawing.Size(118, 24);
			this.checkBoxUpdatePolls.TabIndex = 9;
			this.checkBoxUpdatePolls.Text = "Update Polls";
			this.checkBoxUpdatePolls.UseVisualStyleBackColor = false;
			this.checkBoxUpdatePolls.CheckedChanged += new System.EventHandler(this.checkBoxUpdatePolls_CheckedChanged);
			// 
			// checkBoxDeclareElected
			// 
			this.checkBoxDeclareElected.AutoSize = true;
			this.checkBoxDeclareElected.BackColor = System.Drawing.Color.Transparent;
			this.checkBoxDeclareElected.Checked = true;
			this.checkBoxDeclareElected.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxDeclareElected.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.checkBoxDeclareElected.Location = new System.Drawing.Point(561, 107);
			this.checkBoxDeclareElected.Name = "checkBoxDeclareElected";
			this.checkBoxDeclareElected.Size = new System.Drawing.Size(141, 24);
			this.checkBoxDeclareElected.TabIndex = 10;
			this.checkBoxDeclareElected.Text = "Declare Elected";
			this.checkBoxDeclareElected.UseVisualStyleBackColor = false;
			this.checkBoxDeclareElected.CheckedChanged += new System.EventHandler(this.checkBoxDeclareElected_CheckedChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.Location = new System.Drawing.Point(12, 38);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(88, 16);
			this.label1.TabIndex = 11;
			this.label1.Text = "Election Date";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label2.Location = new System.Drawing.Point(12, 74);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(91, 16);
			this.label2.TabIndex = 12;
			this.label2.Text = "Election Type";
			// 
			// textBoxDate
			// 
			this.textBoxDate.BackColor = System.Drawing.Color.LightYellow;
			this.textBoxDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.textBoxDate.Location = new System.Drawing.Point(127, 35);
			this.textBoxDate.Name = "textBoxDate";
			this.textBoxDate.ReadOnly = true;
			this.textBoxDate.Size = new System.Drawing.Size(250, 22);
			this.textBoxDate.TabIndex = 0;
			this.textBoxDate.TabStop = false;
			// 
			// textBoxType
			// 
			this.textBoxType.BackColor = System.Drawing.Color.LightYellow;
			this.textBoxType.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.textBoxType.Location = new System.Drawing.Point(127, 71);
			this.textBoxType.Name = "textBoxType";
			this.textBoxType.ReadOnly = true;
			this.textBoxType.Size = new System.Drawing.Size(250, 22);
			this.textBoxType.TabIndex = 14;
			this.textBoxType.TabStop = false;
			// 
			// bgWorkerReadBuffer
			// 
			this.bgWorkerReadBuffer.WorkerSupportsCancellation = true;
			this.bgWorkerReadBuffer.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorkerReadBuffer_DoWork);
			this.bgWorkerReadBuffer.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgWorkerReadBuffer_RunWorkerCompleted);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label3.Location = new System.Drawing.Point(12, 108);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(110, 16);
			this.label3.TabIndex = 15;
			this.label3.Text = "Consortium Feed";
			// 
			// comboBoxConsortiumFeed
			// 
			this.comboBoxConsortiumFeed.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxConsortiumFeed.FormattingEnabled = true;
			this.comboBoxConsortiumFeed.Items.AddRange(new object[] {
			"Manual Main",
			"Manual Backup",
			"Merge Main",
			"Merge Backup"});
			this.comboBoxConsortiumFeed.Location = new System.Drawing.Point(127, 107);
			this.comboBoxConsortiumFeed.Name = "comboBoxConsortiumFeed";
			this.comboBoxConsortiumFeed.Size = new System.Drawing.Size(250, 21);
			this.comboBoxConsortiumFeed.TabIndex = 0;
			this.comboBoxConsortiumFeed.SelectedIndexChanged += new System.EventHandler(this.comboBoxConsortiumFeed_SelectedIndexChanged);
			// 
			// menuStrip
			// 
			this.menuStrip.BackColor = System.Drawing.Color.Gainsboro;
			this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.fileToolStripMenuItem,
			this.helpToolStripMenuItem});
			this.menuStrip.Location = new System.Drawing.Point(0, 0);
			this.menuStrip.Name = "menuStrip";
			this.menuStrip.Size = new System.Drawing.Size(719, 24);
			this.menuStrip.TabIndex = 17;
			this.menuStrip.Text = "menuStrip1";
			// 
			// fileToolStripMenuItem
			// 
			this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.preferencesToolStripMenuItem,
			this.toolStripSeparator1,
			this.exitToolStripMenuItem});
			this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
			this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
			this.fileToolStripMenuItem.Text = "File";
			// 
			// preferencesToolStripMenuItem
			// 
			this.preferencesToolStripMenuItem.Name = "preferencesToolStripMenuItem";
			this.preferencesToolStripMenuItem.Size = new System.Drawing.Size(144, 22);
			this.preferencesToolStripMenuItem.Text = "Preferences...";
			this.preferencesToolStripMenuItem.Click += new System.EventHandler(this.menuItemPrefs_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(141, 6);
			// 
			// exitToolStripMenuItem
			// 
			this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
			this.exitToolStripMenuItem.Size = new System.Drawing.Size(144, 22);
			this.exitToolStripMenuItem.Text = "Exit";
			this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
			// 
			// helpToolStripMenuItem
			// 
			this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.diagnosticsToolStripMenuItem,
			this.checkForUpdatesToolStripMenuItem,
			this.contactSelveTraToolStripMenuItem,
			this.releaseNotesToolStripMenuItem,
			this.toolStripSeparator2,
			this.aboutToolStripMenuItem});
			this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
			this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
			this.helpToolStripMenuItem.Text = "Help";
			// 
			// diagnosticsToolStripMenuItem
			// 
			this.diagnosticsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.readLogToolStripMenuItem,
			this.clearLogToolStripMenuItem,
			this.reportABugToolStripMenuItem,
			this.reportQueueToolStripMenuItem,
			this.lastReportToolStripMenuItem});
			this.diagnosticsToolStripMenuItem.Name = "diagnosticsToolStripMenuItem";
			this.diagnosticsToolStripMenuItem.Size = new System.Drawing.Size(204, 22);
			this.diagnosticsToolStripMenuItem.Text = "Diagnostics";
			// 
			// readLogToolStripMenuItem
			// 
			this.readLogToolStripMenuItem.Name = "readLogToolStripMenuItem";
			this.readLogToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
			this.readLogToolStripMenuItem.Text = "Read Log...";
			this.readLogToolStripMenuItem.Click += new System.EventHandler(this.readLogToolStripMenuItem_Click);
			// 
			// clearLogToolStripMenuItem
			// 
			this.clearLogToolStripMenuItem.Name = "clearLogToolStripMenuItem";
			this.clearLogToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
			this.clearLogToolStripMenuItem.Text = "Clear Log";
			this.clearLogToolStripMenuItem.Click += new System.EventHandler(this.clearLogToolStripMenuItem_Click);
			// 
			// reportABugToolStripMenuItem
			// 
			this.reportABugToolStripMenuItem.Name = "reportABugToolStripMenuItem";
			this.reportABugToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
			this.reportABugToolStripMenuItem.Text = "Report a Bug...";
			this.reportABugToolStripMenuItem.Click += new System.EventHandler(this.reportABugToolStripMenuItem_Click);
			// 
			// reportQueueToolStripMenuItem
			// 
			this.reportQueueToolStripMenuItem.Name = "reportQueueToolStripMenuItem";
			this.reportQueueToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
			this.reportQueueToolStripMenuItem.Text = "Report Queue...";
			this.reportQueueToolStripMenuItem.Click += new System.EventHandler(this.reportQueueToolStripMenuItem_Click);
			// 
			// lastReportToolStripMenuItem
			// 
			this.lastReportToolStripMenuItem.Name = "lastReportToolStripMenuItem";
			this.lastReportToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
			this.lastReportToolStripMenuItem.Text = "Last Report...";
			this.lastReportToolStripMenuItem.Click += new System.EventHandler(this.lastReportToolStripMenuItem_Click);
			// 
			// checkForUpdatesToolStripMenuItem
			// 
			this.checkForUpdatesToolStripMenuItem.Name = "checkForUpdatesToolStripMenuItem";
			this.checkForUpdatesToolStripMenuItem.Size = new System.Drawing.Size(204, 22);
			this.checkForUpdatesToolStripMenuItem.Text = "Check For Updates...";
			this.checkForUpdatesToolStripMenuItem.Click += new System.EventHandler(this.checkForUpdatesToolStripMenuItem_Click);
			// 
			// contactSelveTraToolStripMenuItem
			// 
			this.contactSelveTraToolStripMenuItem.Name = "contactSelveTraToolStripMenuItem";
			this.contactSelveTraToolStripMenuItem.Size = new System.Drawing.Size(204, 22);
			this.contactSelveTraToolStripMenuItem.Text = "Contact SelveTra...";
			this.contactSelveTraToolStripMenuItem.Click += new System.EventHandler(this.contactSelveTraToolStripMenuItem_Click);
			// 
			// releaseNotesToolStripMenuItem
			// 
			this.releaseNotesToolStripMenuItem.Name = "releaseNotesToolStripMenuItem";
			this.releaseNotesToolStripMenuItem.Size = new System.Drawing.Size(204, 22);
			this.releaseNotesToolStripMenuItem.Text = "Release Notes...";
			this.releaseNotesToolStripMenuItem.Click += new System.EventHandler(this.releaseNotesToolStripMenuItem_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(201, 6);
			// 
			// aboutToolStripMenuItem
			// 
			this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
			this.aboutToolStripMenuItem.Size = new System.Drawing.Size(204, 22);
			this.aboutToolStripMenuItem.Text = "About";
			this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
			// 
			// timerStartSocket
			// 
			this.timerStartSocket.Interval = 60000;
			this.timerStartSocket.Tick += new System.EventHandler(this.timerStartSocket_Tick);
			// 
			// statusStrip
			// 
			this.statusStrip.BackColor = System.Drawing.Color.Gainsboro;
			this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.toolStripStatusLabel,
			this.toolStripStatusLabelCheckForUpdates});
			this.statusStrip.Location = new System.Drawing.Point(0, 146);
			this.statusStrip.Name = "statusStrip";
			this.statusStrip.Size = new System.Drawing.Size(719, 22);
			this.statusStrip.SizingGrip = false;
			this.statusStrip.TabIndex = 19;
			this.statusStrip.Text = "statusStrip1";
			// 
			// toolStripStatusLabel
			// 
			this.toolStripStatusLabel.Name = "toolStripStatusLabel";
			this.toolStripStatusLabel.Size = new System.Drawing.Size(0, 17);
			// 
			// toolStripStatusLabelCheckForUpdates
			// 
			this.toolStripStatusLabelCheckForUpdates.Name = "toolStripStatusLabelCheckForUpdates";
			this.toolStripStatusLabelCheckForUpdates.Size = new System.Drawing.Size(0, 17);
			this.toolStripStatusLabelCheckForUpdates.Click += new System.EventHandler(this.toolStripStatusLabelCheckForUpdates_Click);
			// 
			// timerStatus
			// 
			this.timerStatus.Enabled = true;
			this.timerStatus.Interval = 10000;
			this.timerStatus.Tick += new System.EventHandler(this.timerStatus_Tick);
			// 
			// timerHeartbeat
			// 
			this.timerHeartbeat.Enabled = true;
			this.timerHeartbeat.Interval = 60000;
			this.timerHeartbeat.Tick += new System.EventHandler(this.timerHeartbeat_Tick);
			// 
			// bgWorkerLoading
			// 
			this.bgWorkerLoading.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorkerLoading_DoWork);
			this.bgWorkerLoading.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgWorkerLoading_RunWorkerCompleted);
			// 
			// FormMain
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(719, 168);
			this.Controls.Add(this.statusStrip);
			this.Controls.Add(this.comboBoxConsortiumFeed);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.textBoxType);
			this.Controls.Add(this.textBoxDate);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.checkBoxDeclareElected);
			this.Controls.Add(this.checkBoxUpdatePolls);
			this.Controls.Add(this.btnStartDatafeed);
			this.Controls.Add(this.menuStrip);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MainMenuStrip = this.menuStrip;
			this.MaximizeBox = false;
			this.Name = "FormMain";
			this.Text = "Consortium Parser For Elector";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormMain_FormClosed);
			this.Load += new System.EventHandler(this.FormMain_Load);
			this.menuStrip.ResumeLayout(false);
			this.menuStrip.PerformLayout();
			this.statusStrip.ResumeLayout(false);
			this.statusStrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
