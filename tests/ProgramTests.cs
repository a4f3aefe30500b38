/*
 * Checks the main window's other jobs through Harness. These are: loading settings when it opens,
 * the Preferences dialog's OK and Cancel paths, agent_status rows, saving on exit, the update
 * check against CheckForUpdates.txt, clearing the log and the About box. Dialogs are driven with
 * Harness.WhenShown, registered before the click that opens them. Saved settings are checked by
 * resetting the globals and calling ReadPreferences, so any value that matches must have come from
 * the file.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BLSoft;
using Xunit;

namespace ElectionParser.Tests
{
	/// <summary>
	/// The main window's jobs other than reading the feed.
	/// </summary>
	public class ProgramTests
	{
		[Fact]
		public void StartReadsSettingsIntoMainWindow()
		{
			// The election date differs from today, so the shown date can only come from the file.
			using (Harness harness = new Harness(new DateTime(2026, 6, 2)))
			{
				// This saves index 2 and declareElected off, then changes the in-memory values, so
				// the window can only show the saved ones by reading the file.
				Globals.consortiumIPIndex = 2;
				Globals.declareElected = false;
				Globals.WritePreferences();
				Globals.DatabaseName = string.Empty;
				Globals.electionDate = DateTime.Today;
				Globals.consortiumIPIndex = 0;
				Globals.declareElected = true;

				harness.Show();

				// The database name election_on is expected to show as this election type.
				Assert.Equal("Ontario Provincial", harness.Control<TextBox>("textBoxType").Text);
				Assert.Equal(new DateTime(2026, 6, 2).ToLongDateString(), harness.Control<TextBox>("textBoxDate").Text);
				Assert.Equal(2, harness.Control<ComboBox>("comboBoxConsortiumFeed").SelectedIndex);
				Assert.False(harness.Control<CheckBox>("checkBoxDeclareElected").Checked);
				Assert.True(harness.Control<CheckBox>("checkBoxUpdatePolls").Checked);
			}
		}

		[Fact]
		public void PreferencesOkSavesAndRefreshesCancelKeepsFeedSettings()
		{
			using (Harness harness = new Harness(DateTime.Today))
			{
				harness.Show();
				string shownLogin = null;
				// The timer starts polling before the click, so the action runs while the dialog
				// is open.
				Harness.WhenShown<FormPrefs>(prefs =>
				{
					// This expects the login Harness saved, "user".
					shownLogin = Harness.Field<TextBox>(prefs, "textBoxConsortiumLogin").Text;
					Harness.Field<TextBox>(prefs, "textBoxConsortiumLogin").Text = "newlogin";
					prefs.textBoxConsortiumManualBackupIP.Text = "localhost";
					prefs.textBoxConsortiumMergePort.Text = "4100";
					// A different database name is chosen, so the type shown must change after OK.
					Harness.Field<ComboBox>(prefs, "comboBoxDatabase").Text = "election_bc";
					Harness.Field<DateTimePicker>(prefs, "dateTimePickerElectionDate").Value = new DateTime(2027, 5, 4);
					Harness.Field<Button>(prefs, "btnOK").PerformClick();
				});
				harness.Control<ToolStripMenuItem>("preferencesToolStripMenuItem").PerformClick();

				Assert.Equal("user", shownLogin);
				// The main window refreshes the type without being reopened.
				Assert.Equal("British Columbia Provincial", harness.Control<TextBox>("textBoxType").Text);
				// The globals are cleared before reading back, so every value checked must come
				// from the saved file.
				Globals.consortiumLogin = Globals.consortiumManualBackupIP = Globals.DatabaseName = string.Empty;
				Globals.consortiumMergePort = 0;
				Globals.electionDate = DateTime.Today;
				Globals.ReadPreferences();
				Assert.Equal("newlogin localhost 4100 election_bc 2027-05-04", string.Join(" ", Globals.consortiumLogin, Globals.consortiumManualBackupIP,
					Globals.consortiumMergePort, Globals.DatabaseName, Globals.electionDate.ToString("yyyy-MM-dd")));

				Harness.WhenShown<FormPrefs>(prefs =>
				{
					// This changes the login but then cancels, so nothing may be saved.
					Harness.Field<TextBox>(prefs, "textBoxConsortiumLogin").Text = "other";
					Harness.Field<Button>(prefs, "btnCancel").PerformClick();
				});
				harness.Control<ToolStripMenuItem>("preferencesToolStripMenuItem").PerformClick();
				Assert.Equal("newlogin", Globals.consortiumLogin);
			}
		}

		[Fact]
		public void HeartbeatAndExitWriteAgentStatusAndSettings()
		{
			using (Harness harness = new Harness(DateTime.Today))
			{
				harness.Show();
				// Opening the window writes the Elector row as launched.
				Assert.Equal("1 Application Launched", Harness.Sql("SELECT CONCAT(running, ' ', status) FROM agent_status WHERE module_name = 'Elector'"));
				// The timer's handler is called directly; its row then reads idle.
				harness.Invoke("timerHeartbeat_Tick");
				Assert.Equal("1 Application Idle", Harness.Sql("SELECT CONCAT(running, ' ', status) FROM agent_status WHERE module_name = 'Elector'"));

				// These control changes have not been saved yet; exiting must write them to the
				// settings file.
				harness.Control<ComboBox>("comboBoxConsortiumFeed").SelectedIndex = 3;
				harness.Control<CheckBox>("checkBoxUpdatePolls").Checked = false;
				harness.Control<ToolStripMenuItem>("exitToolStripMenuItem").PerformClick();

				Assert.True(harness.Form.IsDisposed);
				Assert.Equal("0 Application Closed", Harness.Sql("SELECT CONCAT(running, ' ', status) FROM agent_status WHERE module_name = 'Elector'"));
				// The fields are reset before reading, so 3 and false can only come from the file.
				Globals.consortiumIPIndex = 0;
				Globals.updatePolls = true;
				Globals.ReadPreferences();
				Assert.Equal(3, Globals.consortiumIPIndex);
				Assert.False(Globals.updatePolls);
			}
		}

		[Fact]
		public void UpdateCheckComparesVersionWithUpdateDatabase()
		{
			// The update database beside the test binaries is kept and restored in finally, so
			// later tests see the shipped copy.
			string database = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CheckForUpdates.txt");
			string shipped = File.ReadAllText(database);
			try
			{
				using (Harness harness = new Harness(DateTime.Today))
				{
					harness.Show();
					ToolStripStatusLabel label = harness.Control<ToolStripStatusLabel>("toolStripStatusLabelCheckForUpdates");
					// The label is filled some time after the window opens, so the test pumps
					// until it has text.
					Assert.True(Harness.Pump(() => label.Text.Length > 0));
					Assert.Equal("ElectionParser is up-to-date", label.Text);
					Assert.False(label.IsLink);
					// The form is closed so the next Show builds a new one that checks again.
					harness.Form.Close();

					File.WriteAllText(database, "ElectionParser|1.0.1.0|http://localhost/ElectionParser.msi\n");
					harness.Show();
					label = harness.Control<ToolStripStatusLabel>("toolStripStatusLabelCheckForUpdates");
					Assert.True(Harness.Pump(() => label.Text.Length > 0));
					Assert.Equal("An update is available for ElectionParser", label.Text);
					// Only the update-available message is a link.
					Assert.True(label.IsLink);
				}
			}
			finally
			{
				File.WriteAllText(database, shipped);
			}
		}

		[Fact]
		public void ClearLogEmptiesTheLog()
		{
			using (Harness harness = new Harness(DateTime.Today))
			{
				harness.Show();
				// Opening the window logs its launch, so the log has content before clearing.
				Assert.Contains("Consortium Parser launched", File.ReadAllText(ErrorLog.CurrentLogFile));
				harness.Control<ToolStripMenuItem>("clearLogToolStripMenuItem").PerformClick();
				Assert.Equal(string.Empty, File.ReadAllText(ErrorLog.CurrentLogFile));
			}
		}

		[Fact]
		public void AboutShowsProductNameAndVersion()
		{
			using (Harness harness = new Harness(DateTime.Today))
			{
				harness.Show();
				string shown = null;
				Harness.WhenShown<FormAbout>(about =>
				{
					// This collects the label's text and the OK button's text.
					shown = string.Join(" ", about.Controls.Cast<Control>().Select(control => control.Text));
					about.Close();
				});
				harness.Control<ToolStripMenuItem>("aboutToolStripMenuItem").PerformClick();
				Assert.Contains("ElectionParser", shown);
				// The version comes from Application.ProductVersion through the About label.
				Assert.Contains("1.0.0.0", shown);
			}
		}
	}
}
