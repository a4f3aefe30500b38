/*
 * Drives the main window end to end. Each test builds a fresh election database and settings
 * through Harness, starts the local feed server with report lines and clicks Start. It then pumps
 * messages until MariaDB holds the expected values. Each SQL constant flattens one table into a
 * single string, so a whole state is checked in one assert. The tests cover framing of feed text,
 * leading and elected results, the two option checkboxes, advance results, reconnection, and
 * restarting after a worker error.
 */
using System;
using System.IO;
using System.Windows.Forms;
using BLSoft;
using Xunit;

namespace ElectionParser.Tests
{
	/// <summary>
	/// Start Reading Datafeed, through the main window, the feed stand-in and MariaDB.
	/// </summary>
	public class DatafeedTests
	{
		/// <summary>
		/// Candidate votes in ID order: 100 to 105, then 200 and 201.
		/// </summary>
		private const string VOTES		= "SELECT GROUP_CONCAT(cnd_votes ORDER BY ID SEPARATOR ' ') FROM elc_candidates";
		/// <summary>
		/// Each riding as reporting/total polls, in ID order, for example "5/10 4/4".
		/// </summary>
		private const string POLLS		= "SELECT GROUP_CONCAT(rdg_pollsreporting, '/', rdg_totalpolls ORDER BY ID SEPARATOR ' ') FROM elc_riding";
		/// <summary>
		/// The number of ridings led by each party, in the order 10 (LIB), 11 (PC), 12 (IND), 13
		/// (NA).
		/// </summary>
		private const string LEADING	= "SELECT GROUP_CONCAT(prt_leading ORDER BY ID SEPARATOR ' ') FROM elc_party";
		/// <summary>
		/// Elected candidate IDs, then distinct elected party IDs. GROUP_CONCAT skips NULLs, so
		/// when nobody is elected both parts fall back to "-", giving "- -".
		/// </summary>
		private const string ELECTED	= "SELECT CONCAT(IFNULL(GROUP_CONCAT(c.ID), '-'), ' ', IFNULL(GROUP_CONCAT(DISTINCT r.rdg_elected_partyID), '-')) FROM elc_riding r LEFT JOIN elc_candidates c ON c.cnd_ridingID = r.ID AND c.cnd_elected = 1";

		[Fact]
		public void StartWritesReportsIntoDatabaseAndStopLogsOut()
		{
			using (Harness harness = new Harness(DateTime.Today))
			{
				// As the asserts show, the fifth field is the riding's feed ID (101 is riding 1)
				// and fields seven and eight are polls reporting and total. Party letter and vote
				// pairs follow; the IND and NA pairs fill those parties' two candidates in order.
				harness.Start("[R;0;0;0;101;0;5;10;0;0;0;L;100;P;80;IND;30;IND;20;NA;7;NA;3]\n[R;0;0;0;102;0;4;4;0;0;0;L;50;P;60]\n");

				Assert.True(harness.WaitFor(VOTES, "100 80 30 20 7 3 50 60"));
				Assert.Equal("5/10 4/4", Harness.Sql(POLLS));
				// Riding 102 is complete at 4/4 and PC's 60 beats LIB's 50, so candidate 201 and
				// party 11 are elected. Riding 101, at 5 of 10 polls, gets no winner.
				Assert.Equal("201 11", Harness.Sql(ELECTED));
				// LIB leads 101 with 100 against 80, and PC leads 102 with 60 against 50.
				Assert.Equal("1 1 0 0", Harness.Sql(LEADING));
				// Each report is stored with the database's riding and candidate IDs, not the
				// feed's 101 and 102.
				Assert.Equal("1:5 100=100 101=80 102=30 103=20 104=7 105=3, 2:4 200=50 201=60", Harness.Sql("SELECT GROUP_CONCAT(line ORDER BY ID SEPARATOR ', ') FROM (SELECT r.ID, CONCAT(r.ridingID, ':', r.pollsReported, ' ', " +
					"GROUP_CONCAT(c.candidateID, '=', c.votes ORDER BY c.candidateID SEPARATOR ' ')) AS line FROM datafeed_report r JOIN datafeed_report_candidate c ON c.datafeed_reportID = r.ID GROUP BY r.ID) AS reports"));
				// The handler is called directly rather than waiting for the timer; the queue is
				// empty once both reports are handled.
				harness.Invoke("timerStatus_Tick");
				Assert.StartsWith("Report Queue: 0, Last Report: ", harness.Control<ToolStripStatusLabel>("toolStripStatusLabel").Text);

				harness.Stop();
				// The feed server prints "Request F" when Stop's logout reaches it.
				Assert.True(Harness.Pump(() => harness.FeedSaid("Request F")));
			}
		}

		[Fact]
		public void FramingSkipsStrayTextJoinsSplitReportsAndDropsShortOnes()
		{
			using (Harness harness = new Harness(DateTime.Today))
			{
				// Three cases: stray text before a bracket, a 101 report that ends after "L" with
				// no votes, and a 102 report split by a newline inside "50".
				harness.Start("junk[R;0;0;0;101;0;5;10;0;0;0;L;100;P;80]\n[R;0;0;0;101;0;9;10;0;0;0;L]\n[R;0;0;0;102;0;2;4;0;0;0;L;5\n0;P;70]\n");

				Assert.True(harness.WaitFor(VOTES, "100 80 0 0 0 0 50 70"));
				// The short report's 9/10 is never applied.
				Assert.Equal("5/10 2/4", Harness.Sql(POLLS));
			}
		}

		[Fact]
		public void TieClearsLeaderAndLeaderChangeRecountsTotals()
		{
			using (Harness harness = new Harness(DateTime.Today))
			{
				// In the second round, PC overtakes in 101 (120 over 100) and 102 ties at 70 each.
				harness.Start("[R;0;0;0;101;0;5;10;0;0;0;L;100;P;80]\n[R;0;0;0;102;0;2;4;0;0;0;L;50;P;60]\n" +
					"[R;0;0;0;101;0;6;10;0;0;0;L;100;P;120]\n[R;0;0;0;102;0;4;4;0;0;0;L;70;P;70]\n");

				Assert.True(harness.WaitFor(VOTES, "100 120 0 0 0 0 70 70"));
				// The first round gave "1 1 0 0". PC now leads 101, and the tie leaves 102 with no
				// leader.
				Assert.Equal("0 1 0 0", Harness.Sql(LEADING));
				// Riding 102 is complete but tied, so nobody is elected.
				Assert.Equal("- -", Harness.Sql(ELECTED));
			}
		}

		[Fact]
		public void UncheckedOptionsLeavePollsAndElectedAlone()
		{
			using (Harness harness = new Harness(DateTime.Today))
			{
				// The window is shown first so the checkboxes exist; Start skips Show when a form
				// is already open.
				harness.Show();
				harness.Control<CheckBox>("checkBoxUpdatePolls").Checked = false;
				harness.Control<CheckBox>("checkBoxDeclareElected").Checked = false;
				harness.Start("[R;0;0;0;102;0;4;4;0;0;0;L;50;P;60]\n");

				Assert.True(harness.WaitFor(VOTES, "0 0 0 0 0 0 50 60"));
				// The untouched poll columns stay at 0/0 even though 102 reports 4 of 4.
				Assert.Equal("0/0 0/0", Harness.Sql(POLLS));
				Assert.Equal("- -", Harness.Sql(ELECTED));
				// Leading is still counted with both options off.
				Assert.Equal("0 1 0 0", Harness.Sql(LEADING));
			}
		}

		[Fact]
		public void RestartContinuesLeadingTotalsFromStoredVotes()
		{
			using (Harness harness = new Harness(DateTime.Today))
			{
				// Before the report, LIB leads 101 with 100 against 0, and PC leads 102 with 100
				// against 50.
				Harness.Sql("UPDATE elc_candidates SET cnd_votes = 100 WHERE ID IN (100, 201); UPDATE elc_candidates SET cnd_votes = 50 WHERE ID = 200");
				harness.Start("[R;0;0;0;102;0;3;4;0;0;0;L;70;P;60]\n");

				// LIB's 70 over 60 takes 102, and 101 keeps its lead from the stored votes, giving
				// LIB 2.
				Assert.True(harness.WaitFor(LEADING, "2 0 0 0"));
			}
		}

		[Fact]
		public void AdvanceResultsAreAskedFromMergeFeedBeforeElectionDay()
		{
			using (Harness harness = new Harness(DateTime.Today.AddDays(1)))
			{
				// This points the merge entry at the feed, leaves the manual port at 0, selects
				// entry 2 and saves, because the window reads the file when it loads.
				Globals.consortiumMergeMainIP = "127.0.0.1";
				Globals.consortiumMergePort = harness.FeedPort;
				Globals.consortiumPort = 0;
				Globals.consortiumIPIndex = 2;
				Globals.WritePreferences();
				// The live file holds 1 and 2, and the advance file holds 10 and 20, so the votes
				// show which request was sent.
				harness.Start("[R;0;0;0;102;0;4;4;0;0;0;L;1;P;2]\n", "[R;0;0;0;102;0;1;4;0;0;0;L;10;P;20]\n");

				Assert.True(harness.WaitFor(VOTES, "0 0 0 0 0 0 10 20"));
			}
		}

		[Fact]
		public void FailedOrDroppedConnectionIsLoggedAndRetried()
		{
			using (Harness harness = new Harness(DateTime.Today))
			{
				harness.Show();
				// No feed process was started, so nothing listens on FeedPort.
				harness.Control<Button>("btnStartDatafeed").PerformClick();

				Assert.True(Harness.Pump(() => harness.Control<Timer>("timerStartSocket").Enabled));
				Assert.Contains("Could not connect to datafeed", File.ReadAllText(ErrorLog.CurrentLogFile));
			}
			using (Harness harness = new Harness(DateTime.Today))
			{
				harness.Start("[R;0;0;0;102;0;4;4;0;0;0;L;50;P;60]\n");
				Assert.True(harness.WaitFor(VOTES, "0 0 0 0 0 0 50 60"));
				// Killing the process closes the connection mid-session.
				harness.Feed.Kill();

				Assert.True(Harness.Pump(() => harness.Control<Timer>("timerStartSocket").Enabled));
				Assert.Contains("Datafeed connection closed", File.ReadAllText(ErrorLog.CurrentLogFile));
			}
		}

		[Fact]
		public void FeedWorkerErrorStopsSocketReadSoStartStartsAgain()
		{
			using (Harness harness = new Harness(DateTime.Today))
			{
				// The renamed table makes storing the report fail inside the worker.
				Harness.Sql("RENAME TABLE datafeed_report TO datafeed_report_gone");
				harness.Start("[R;0;0;0;102;0;4;4;0;0;0;L;50;P;60]\n");

				Assert.True(Harness.Pump(() => harness.FeedSaid("Request F")));
				Assert.False(harness.Control<bool>("m_running"));
				Assert.Equal("Start Reading Datafeed", harness.Control<Button>("btnStartDatafeed").Text);

				Harness.Sql("RENAME TABLE datafeed_report_gone TO datafeed_report");
				// The table is restored and the worker must be idle before Start is clicked again;
				// the feed server, still running, resends the live file.
				Assert.True(Harness.Pump(() => !harness.Control<System.ComponentModel.BackgroundWorker>("bgWorkerReadBuffer").IsBusy));
				harness.Control<Button>("btnStartDatafeed").PerformClick();
				Assert.True(harness.WaitFor(VOTES, "0 0 0 0 0 0 50 60"));
			}
		}
	}
}
