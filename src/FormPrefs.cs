/*
 * A preferences dialog that loads connection and election settings from Globals into its controls
 * when shown and writes them back. The MySQL fields are copied into Globals on every edit, so the
 * Test button always connects with what is on screen. The consortium fields, ports, election date
 * and timeline flag reach Globals only when OK is pressed. Both OK and Test then save the
 * preferences, and Test builds a fresh connection from Globals through DBInit, opens it and closes
 * it again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MySql.Data;
using MySql.Data.MySqlClient;
using BLSoft;

namespace ElectionParser
{
	public class FormPrefs : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label LABEL_PORT;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		public System.Windows.Forms.TextBox textBoxMySQLPassword;
		public System.Windows.Forms.TextBox textBoxMySQLUserid;
		public System.Windows.Forms.TextBox textBoxMySQLPort;
		private System.Windows.Forms.TextBox textBoxMySQLServer;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.DateTimePicker dateTimePickerElectionDate;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TextBox textBoxConsortiumLogin;
		private System.Windows.Forms.Label label11;
		public System.Windows.Forms.TextBox textBoxConsortiumPassword;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.ComboBox comboBoxDatabase;
		public System.Windows.Forms.TextBox textBoxConsortiumPort;
		private System.Windows.Forms.Label label5;
		public System.Windows.Forms.TextBox textBoxConsortiumManualMainIP;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Button buttonTestDBConnect;
		private System.ComponentModel.Container components = null;
		public System.Windows.Forms.TextBox textBoxConsortiumMergeBackupIP;
		private System.Windows.Forms.Label label8;
		public System.Windows.Forms.TextBox textBoxConsortiumMergeMainIP;
		private System.Windows.Forms.Label label9;
		public System.Windows.Forms.TextBox textBoxConsortiumManualBackupIP;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.CheckBox checkBoxWriteTimelineData;
		public System.Windows.Forms.TextBox textBoxConsortiumMergePort;
		private System.Windows.Forms.Label label13;

		// MySQL
		MySqlConnection m_dbConn = new MySqlConnection();
		/// <summary>
		/// Kept for the life of the form; DBInit points it at each newly built connection.
		/// </summary>
		MySqlCommand m_dbCommand = new MySqlCommand();

		public FormPrefs()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Code généré par le Concepteur Windows Form
		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormPrefs));
			label3 = new System.Windows.Forms.Label();
			label2 = new System.Windows.Forms.Label();
			textBoxMySQLPassword = new System.Windows.Forms.TextBox();
			textBoxMySQLUserid = new System.Windows.Forms.TextBox();
			textBoxMySQLServer = new System.Windows.Forms.TextBox();
			label1 = new System.Windows.Forms.Label();
			textBoxMySQLPort = new System.Windows.Forms.TextBox();
			LABEL_PORT = new System.Windows.Forms.Label();
			btnOK = new System.Windows.Forms.Button();
			btnCancel = new System.Windows.Forms.Button();
			groupBox2 = new System.Windows.Forms.GroupBox();
			buttonTestDBConnect = new System.Windows.Forms.Button();
			comboBoxDatabase = new System.Windows.Forms.ComboBox();
			label7 = new System.Windows.Forms.Label();
			dateTimePickerElectionDate = new System.Windows.Forms.DateTimePicker();
			label10 = new System.Windows.Forms.Label();
			groupBox1 = new System.Windows.Forms.GroupBox();
			textBoxConsortiumMergePort = new System.Windows.Forms.TextBox();
			label13 = new System.Windows.Forms.Label();
			textBoxConsortiumMergeBackupIP = new System.Windows.Forms.TextBox();
			label8 = new System.Windows.Forms.Label();
			textBoxConsortiumMergeMainIP = new System.Windows.Forms.TextBox();
			label9 = new System.Windows.Forms.Label();
			textBoxConsortiumManualBackupIP = new System.Windows.Forms.TextBox();
			label6 = new System.Windows.Forms.Label();
			textBoxConsortiumPort = new System.Windows.Forms.TextBox();
			label5 = new System.Windows.Forms.Label();
			textBoxConsortiumManualMainIP = new System.Windows.Forms.TextBox();
			label4 = new System.Windows.Forms.Label();
			textBoxConsortiumLogin = new System.Windows.Forms.TextBox();
			label11 = new System.Windows.Forms.Label();
			textBoxConsortiumPassword = new System.Windows.Forms.TextBox();
			label12 = new System.Windows.Forms.Label();
			checkBoxWriteTimelineData = new System.Windows.Forms.CheckBox();
			groupBox2.SuspendLayout();
			groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// label3
			// 
			label3.AutoSize = true;
			label3.BackColor = System.Drawing.Color.White;
			label3.Location = new System.Drawing.Point(12, 120);
			label3.Name = "label3";
			label3.Size = new System.Drawing.Size(63, 15);
			label3.TabIndex = 25;
			label3.Text = "Password";
			// 
			// label2
			// 
			label2.AutoSize = true;
			label2.BackColor = System.Drawing.Color.White;
			label2.Location = new System.Drawing.Point(12, 89);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(44, 15);
			label2.TabIndex = 24;
			label2.Text = "Userid";
			// 
			// textBoxMySQLPassword
			// 
			textBoxMySQLPassword.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			textBoxMySQLPassword.Location = new System.Drawing.Point(77, 117);
			textBoxMySQLPassword.Name = "textBoxMySQLPassword";
			textBoxMySQLPassword.PasswordChar = '*';
			textBoxMySQLPassword.Size = new System.Drawing.Size(167, 21);
			textBoxMySQLPassword.TabIndex = 6;
			textBoxMySQLPassword.TextChanged += new System.EventHandler(textBoxMySQLPassword_TextChanged);
			// 
			// textBoxMySQLUserid
			// 
			textBoxMySQLUserid.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			textBoxMySQLUserid.Location = new System.Drawing.Point(77, 86);
			textBoxMySQLUserid.Name = "textBoxMySQLUserid";
			textBoxMySQLUserid.Size = new System.Drawing.Size(167, 21);
			textBoxMySQLUserid.TabIndex = 5;
			textBoxMySQLUserid.TextChanged += new System.EventHandler(textBoxMySQLUserid_TextChanged);
			// 
			// textBoxMySQLServer
			// 
			textBoxMySQLServer.Location = new System.Drawing.Point(77, 24);
			textBoxMySQLServer.Name = "textBoxMySQLServer";
			textBoxMySQLServer.Size = new System.Drawing.Size(272, 21);
			textBoxMySQLServer.TabIndex = 0;
			textBoxMySQLServer.TextChanged += new System.EventHandler(textBoxMySQLServer_TextChanged);
			// 
			// label1
			// 
			label1.AutoSize = true;
			label1.BackColor = System.Drawing.Color.White;
			label1.Location = new System.Drawing.Point(12, 28);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(42, 15);
			label1.TabIndex = 23;
			label1.Text = "Server";
			// 
			// textBoxMySQLPort
			// 
			textBoxMySQLPort.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			textBoxMySQLPort.Location = new System.Drawing.Point(301, 55);
			textBoxMySQLPort.Name = "textBoxMySQLPort";
			textBoxMySQLPort.Size = new System.Drawing.Size(48, 21);
			textBoxMySQLPort.TabIndex = 4;
			textBoxMySQLPort.TextChanged += new System.EventHandler(textBoxMySQLPort_TextChanged);
			// 
			// LABEL_PORT
			// 
			LABEL_PORT.AutoSize = true;
			LABEL_PORT.BackColor = System.Drawing.Color.White;
			LABEL_PORT.Location = new System.Drawing.Point(266, 58);
			LABEL_PORT.Name = "LABEL_PORT";
			LABEL_PORT.Size = new System.Drawing.Size(29, 15);
			LABEL_PORT.TabIndex = 19;
			LABEL_PORT.Text = "Port";
			// 
			// btnOK
			// 
			btnOK.BackColor = System.Drawing.Color.Lime;
			btnOK.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			btnOK.Location = new System.Drawing.Point(594, 219);
			btnOK.Name = "btnOK";
			btnOK.Size = new System.Drawing.Size(80, 32);
			btnOK.TabIndex = 9;
			btnOK.TabStop = false;
			btnOK.Text = "OK";
			btnOK.UseVisualStyleBackColor = false;
			btnOK.Click += new System.EventHandler(btnOK_Click);
			// 
			// btnCancel
			// 
			btnCancel.BackColor = System.Drawing.Color.Tomato;
			btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			btnCancel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			btnCancel.Location = new System.Drawing.Point(502, 219);
			btnCancel.Name = "btnCancel";
			btnCancel.Size = new System.Drawing.Size(80, 32);
			btnCancel.TabIndex = 8;
			btnCancel.TabStop = false;
			btnCancel.Text = "Cancel";
			btnCancel.UseVisualStyleBackColor = false;
			btnCancel.Click += new System.EventHandler(btnCancel_Click);
			// 
			// groupBox2
			// 
			groupBox2.Controls.Add(buttonTestDBConnect);
			groupBox2.Controls.Add(comboBoxDatabase);
			groupBox2.Controls.Add(label7);
			groupBox2.Controls.Add(textBoxMySQLPort);
			groupBox2.Controls.Add(textBoxMySQLPassword);
			groupBox2.Controls.Add(textBoxMySQLUserid);
			groupBox2.Controls.Add(textBoxMySQLServer);
			groupBox2.Controls.Add(label2);
			groupBox2.Controls.Add(LABEL_PORT);
			groupBox2.Controls.Add(label3);
			groupBox2.Controls.Add(label1);
			groupBox2.Location = new System.Drawing.Point(325, 12);
			groupBox2.Name = "groupBox2";
			groupBox2.Size = new System.Drawing.Size(361, 152);
			groupBox2.TabIndex = 1;
			groupBox2.TabStop = false;
			groupBox2.Text = "MySQL Database Credentials";
			// 
			// buttonTestDBConnect
			// 
			buttonTestDBConnect.BackColor = System.Drawing.Color.White;
			buttonTestDBConnect.Location = new System.Drawing.Point(263, 111);
			buttonTestDBConnect.Name = "buttonTestDBConnect";
			buttonTestDBConnect.Size = new System.Drawing.Size(86, 27);
			buttonTestDBConnect.TabIndex = 37;
			buttonTestDBConnect.Text = "Test";
			buttonTestDBConnect.UseVisualStyleBackColor = false;
			buttonTestDBConnect.Click += new System.EventHandler(buttonTestDBConnect_Click);
			// 
			// comboBoxDatabase
			// 
			comboBoxDatabase.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			comboBoxDatabase.FormattingEnabled = true;
			comboBoxDatabase.Items.AddRange(new object[] { "election_ab", "election_bc", "election_mb", "election_nb", "election_nl", "election_ns", "election_on", "election_pe", "election_qc", "election_sk", "election_fed" });
			comboBoxDatabase.Location = new System.Drawing.Point(79, 55);
			comboBoxDatabase.Name = "comboBoxDatabase";
			comboBoxDatabase.Size = new System.Drawing.Size(165, 23);
			comboBoxDatabase.TabIndex = 1;
			comboBoxDatabase.SelectedIndexChanged += new System.EventHandler(comboBoxDatabase_SelectedIndexChanged);
			// 
			// label7
			// 
			label7.AutoSize = true;
			label7.BackColor = System.Drawing.Color.White;
			label7.Location = new System.Drawing.Point(12, 58);
			label7.Name = "label7";
			label7.Size = new System.Drawing.Size(61, 15);
			label7.TabIndex = 27;
			label7.Text = "Database";
			// 
			// dateTimePickerElectionDate
			// 
			dateTimePickerElectionDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			dateTimePickerElectionDate.Location = new System.Drawing.Point(417, 182);
			dateTimePickerElectionDate.Name = "dateTimePickerElectionDate";
			dateTimePickerElectionDate.Size = new System.Drawing.Size(109, 21);
			dateTimePickerElectionDate.TabIndex = 3;
			// 
			// label10
			// 
			label10.AutoSize = true;
			label10.BackColor = System.Drawing.Color.White;
			label10.Location = new System.Drawing.Point(334, 185);
			label10.Name = "label10";
			label10.Size = new System.Drawing.Size(80, 15);
			label10.TabIndex = 29;
			label10.Text = "Election Date";
			// 
			// groupBox1
			// 
			groupBox1.Controls.Add(textBoxConsortiumMergePort);
			groupBox1.Controls.Add(label13);
			groupBox1.Controls.Add(textBoxConsortiumMergeBackupIP);
			groupBox1.Controls.Add(label8);
			groupBox1.Controls.Add(textBoxConsortiumMergeMainIP);
			groupBox1.Controls.Add(label9);
			groupBox1.Controls.Add(textBoxConsortiumManualBackupIP);
			groupBox1.Controls.Add(label6);
			groupBox1.Controls.Add(textBoxConsortiumPort);
			groupBox1.Controls.Add(label5);
			groupBox1.Controls.Add(textBoxConsortiumManualMainIP);
			groupBox1.Controls.Add(label4);
			groupBox1.Controls.Add(textBoxConsortiumLogin);
			groupBox1.Controls.Add(label11);
			groupBox1.Controls.Add(textBoxConsortiumPassword);
			groupBox1.Controls.Add(label12);
			groupBox1.Location = new System.Drawing.Point(12, 12);
			groupBox1.Name = "groupBox1";
			groupBox1.Size = new System.Drawing.Size(307, 262);
			groupBox1.TabIndex = 0;
			groupBox1.TabStop = false;
			groupBox1.Text = "Consortium Credentials";
			// 
			// textBoxConsortiumMergePort
			// 
			textBoxConsortiumMergePort.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			textBoxConsortiumMergePort.Location = new System.Drawing.Point(124, 228);
			textBoxConsortiumMergePort.Name = "textBoxConsortiumMergePort";
			textBoxConsortiumMergePort.Size = new System.Drawing.Size(48, 21);
			textBoxConsortiumMergePort.TabIndex = 42;
			// 
			// label13
			// 
			label13.AutoSize = true;
			label13.BackColor = System.Drawing.Color.White;
			label13.Location = new System.Drawing.Point(12, 230);
			label13.Name = "label13";
			label13.Size = new System.Drawing.Size(66, 15);
			label13.TabIndex = 43;
			label13.Text = "Merge Port";
			// 
			// textBoxConsortiumMergeBackupIP
			// 
			textBoxConsortiumMergeBackupIP.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			textBoxConsortiumMergeBackupIP.Location = new System.Drawing.Point(124, 199);
			textBoxConsortiumMergeBackupIP.Name = "textBoxConsortiumMergeBackupIP";
			textBoxConsortiumMergeBackupIP.Size = new System.Drawing.Size(167, 21);
			textBoxConsortiumMergeBackupIP.TabIndex = 5;
			// 
			// label8
			// 
			label8.AutoSize = true;
			label8.BackColor = System.Drawing.Color.White;
			label8.Location = new System.Drawing.Point(12, 201);
			label8.Name = "label8";
			label8.Size = new System.Drawing.Size(99, 15);
			label8.TabIndex = 41;
			label8.Text = "Merge Backup IP";
			// 
			// textBoxConsortiumMergeMainIP
			// 
			textBoxConsortiumMergeMainIP.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			textBoxConsortiumMergeMainIP.Location = new System.Drawing.Point(124, 170);
			textBoxConsortiumMergeMainIP.Name = "textBoxConsortiumMergeMainIP";
			textBoxConsortiumMergeMainIP.Size = new System.Drawing.Size(167, 21);
			textBoxConsortiumMergeMainIP.TabIndex = 4;
			// 
			// label9
			// 
			label9.AutoSize = true;
			label9.BackColor = System.Drawing.Color.White;
			label9.Location = new System.Drawing.Point(12, 172);
			label9.Name = "label9";
			label9.Size = new System.Drawing.Size(84, 15);
			label9.TabIndex = 39;
			label9.Text = "Merge Main IP";
			// 
			// textBoxConsortiumManualBackupIP
			// 
			textBoxConsortiumManualBackupIP.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			textBoxConsortiumManualBackupIP.Location = new System.Drawing.Point(124, 112);
			textBoxConsortiumManualBackupIP.Name = "textBoxConsortiumManualBackupIP";
			textBoxConsortiumManualBackupIP.Size = new System.Drawing.Size(167, 21);
			textBoxConsortiumManualBackupIP.TabIndex = 3;
			// 
			// label6
			// 
			label6.AutoSize = true;
			label6.BackColor = System.Drawing.Color.White;
			label6.Location = new System.Drawing.Point(12, 114);
			label6.Name = "label6";
			label6.Size = new System.Drawing.Size(105, 15);
			label6.TabIndex = 37;
			label6.Text = "Manual Backup IP";
			// 
			// textBoxConsortiumPort
			// 
			textBoxConsortiumPort.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			textBoxConsortiumPort.Location = new System.Drawing.Point(124, 141);
			textBoxConsortiumPort.Name = "textBoxConsortiumPort";
			textBoxConsortiumPort.Size = new System.Drawing.Size(48, 21);
			textBoxConsortiumPort.TabIndex = 6;
			// 
			// label5
			// 
			label5.AutoSize = true;
			label5.BackColor = System.Drawing.Color.White;
			label5.Location = new System.Drawing.Point(12, 143);
			label5.Name = "label5";
			label5.Size = new System.Drawing.Size(72, 15);
			label5.TabIndex = 35;
			label5.Text = "Manual Port";
			// 
			// textBoxConsortiumManualMainIP
			// 
			textBoxConsortiumManualMainIP.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			textBoxConsortiumManualMainIP.Location = new System.Drawing.Point(124, 83);
			textBoxConsortiumManualMainIP.Name = "textBoxConsortiumManualMainIP";
			textBoxConsortiumManualMainIP.Size = new System.Drawing.Size(167, 21);
			textBoxConsortiumManualMainIP.TabIndex = 2;
			// 
			// label4
			// 
			label4.AutoSize = true;
			label4.BackColor = System.Drawing.Color.White;
			label4.Location = new System.Drawing.Point(12, 85);
			label4.Name = "label4";
			label4.Size = new System.Drawing.Size(90, 15);
			label4.TabIndex = 33;
			label4.Text = "Manual Main IP";
			// 
			// textBoxConsortiumLogin
			// 
			textBoxConsortiumLogin.Location = new System.Drawing.Point(124, 25);
			textBoxConsortiumLogin.Name = "textBoxConsortiumLogin";
			textBoxConsortiumLogin.Size = new System.Drawing.Size(167, 21);
			textBoxConsortiumLogin.TabIndex = 0;
			// 
			// label11
			// 
			label11.AutoSize = true;
			label11.BackColor = System.Drawing.Color.White;
			label11.Location = new System.Drawing.Point(12, 27);
			label11.Name = "label11";
			label11.Size = new System.Drawing.Size(38, 15);
			label11.TabIndex = 31;
			label11.Text = "Login";
			// 
			// textBoxConsortiumPassword
			// 
			textBoxConsortiumPassword.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			textBoxConsortiumPassword.Location = new System.Drawing.Point(124, 54);
			textBoxConsortiumPassword.Name = "textBoxConsortiumPassword";
			textBoxConsortiumPassword.PasswordChar = '*';
			textBoxConsortiumPassword.Size = new System.Drawing.Size(167, 21);
			textBoxConsortiumPassword.TabIndex = 1;
			// 
			// label12
			// 
			label12.AutoSize = true;
			label12.BackColor = System.Drawing.Color.White;
			label12.Location = new System.Drawing.Point(12, 56);
			label12.Name = "label12";
			label12.Size = new System.Drawing.Size(63, 15);
			label12.TabIndex = 30;
			label12.Text = "Password";
			// 
			// checkBoxWriteTimelineData
			// 
			checkBoxWriteTimelineData.AutoSize = true;
			checkBoxWriteTimelineData.Location = new System.Drawing.Point(552, 184);
			checkBoxWriteTimelineData.Name = "checkBoxWriteTimelineData";
			checkBoxWriteTimelineData.Size = new System.Drawing.Size(134, 19);
			checkBoxWriteTimelineData.TabIndex = 32;
			checkBoxWriteTimelineData.Text = "Write Timeline Data";
			checkBoxWriteTimelineData.UseVisualStyleBackColor = true;
			// 
			// FormPrefs
			// 
			this.AcceptButton = btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BackColor = System.Drawing.Color.White;
			this.CancelButton = btnCancel;
			this.ClientSize = new System.Drawing.Size(696, 285);
			this.Controls.Add(checkBoxWriteTimelineData);
			this.Controls.Add(groupBox1);
			this.Controls.Add(label10);
			this.Controls.Add(dateTimePickerElectionDate);
			this.Controls.Add(groupBox2);
			this.Controls.Add(btnCancel);
			this.Controls.Add(btnOK);
			this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormPrefs";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Preferences";
			this.Load += new System.EventHandler(this.FormPrefs_Load);
			groupBox2.ResumeLayout(false);
			groupBox2.PerformLayout();
			groupBox1.ResumeLayout(false);
			groupBox1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Edits to the MySQL fields are already in Globals by now and are not rolled back here.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// The consortium settings are copied only here, so closing by Cancel leaves their old
			// values in Globals.
			Globals.consortiumLogin = textBoxConsortiumLogin.Text;
			Globals.consortiumPassword = textBoxConsortiumPassword.Text;
			Globals.consortiumManualMainIP = textBoxConsortiumManualMainIP.Text;
			Globals.consortiumManualBackupIP = textBoxConsortiumManualBackupIP.Text;
			Globals.consortiumMergeMainIP = textBoxConsortiumMergeMainIP.Text;
			Globals.consortiumMergeBackupIP = textBoxConsortiumMergeBackupIP.Text;
			// A port box that is empty or not a whole number keeps the port already set.
			int port;
			if (Int32.TryParse(textBoxConsortiumPort.Text, out port))
				Globals.consortiumPort = port;
			if (Int32.TryParse(textBoxConsortiumMergePort.Text, out port))
				Globals.consortiumMergePort = port;
			// The election date and the timeline flag are likewise taken only on OK.
			Globals.electionDate = dateTimePickerElectionDate.Value;
			Globals.writeTimelineData = checkBoxWriteTimelineData.Checked;
			DialogResult = DialogResult.OK;
			// Close does not end this handler, so the preferences write below still runs after the
			// dialog result is set.
			Close();

			// Write out the preferences.
			Globals.WritePreferences();
		}

		/// <summary>
		/// Filling the MySQL boxes raises their TextChanged handlers, which write the same values
		/// straight back into Globals. The two consortium ports are integers, so they are shown
		/// through ToString.
		/// </summary>
		private void FormPrefs_Load(object sender, System.EventArgs e)
		{
			textBoxMySQLServer.Text = Globals.MySQLServer;
			comboBoxDatabase.Text = Globals.DatabaseName;
			textBoxMySQLPort.Text = Globals.MySQLPort;
			textBoxMySQLUserid.Text = Globals.MySQLUserid;
			textBoxMySQLPassword.Text = Globals.MySQLPassword;
			textBoxConsortiumLogin.Text = Globals.consortiumLogin;
			textBoxConsortiumPassword.Text = Globals.consortiumPassword;
			textBoxConsortiumManualMainIP.Text = Globals.consortiumManualMainIP;
			textBoxConsortiumManualBackupIP.Text = Globals.consortiumManualBackupIP;
			textBoxConsortiumMergeMainIP.Text = Globals.consortiumMergeMainIP;
			textBoxConsortiumMergeBackupIP.Text = Globals.consortiumMergeBackupIP;
			textBoxConsortiumPort.Text = Globals.consortiumPort.ToString();
			textBoxConsortiumMergePort.Text = Globals.consortiumMergePort.ToString();
			dateTimePickerElectionDate.Value = Globals.electionDate;
			checkBoxWriteTimelineData.Checked = Globals.writeTimelineData;
		}

		/// <summary>
		/// The test reads the MySQL settings from Globals, which the TextChanged handlers keep
		/// equal to the boxes. The preferences are written whether or not the connection succeeds.
		/// </summary>
		private void buttonTestDBConnect_Click(object sender, EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			DBInit();
			if (!DBConnect())
			{
				MessageBox.Show("Could not connect to database.");
			}
			else
			{
				MessageBox.Show("Successful connection to database.");
				// The connection is only opened to prove it works, and is closed again at once.
				DBDisconnect();
			}

			// Write out the preferences.
			Globals.WritePreferences();
			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// For example, server "db1", database "election_on" and port "3306" give "data
		/// source=db1;database=election_on;port=3306;Connect Timeout=30;…". The user id and
		/// password are added afterwards through the builder properties.
		/// </summary>
		void DBInit()
		{
			// Connection String. The builder quotes a user id or password that holds a ';' or a quote.
			MySqlConnectionStringBuilder cs = new MySqlConnectionStringBuilder("data source=" + Globals.MySQLServer +
				";database=" + Globals.DatabaseName + ";port=" + Globals.MySQLPort + ";Connect Timeout=30;Default Command Timeout=60;CharSet=utf8mb4");
			cs.UserID = Globals.MySQLUserid;
			cs.Password = Globals.MySQLPassword;

			// Create the connection object for MySQL database
			m_dbConn = new MySqlConnection(cs.ConnectionString);
			// A new MySqlConnection replaces m_dbConn on every call, so each test starts from the
			// current settings.
			m_dbCommand.Connection = m_dbConn;
		}

		bool DBConnect()
		{
			// Any exception from Open is logged and reported as false, and the caller shows its
			// own message box.
			try
			{
				// Open the database connection. 
				m_dbConn.Open();
			}

			catch (Exception ex)
			{
				BLSoft.ErrorLog.Log("Error connecting to the server: " + ex.Message);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Close the database connection
		/// </summary>
		public bool DBDisconnect()
		{
			// A failure to close is logged and returns false; the Test handler does not check this
			// result.
			try
			{
				// Close the database connection. 
				m_dbConn.Close();
			}
			catch (Exception ex)
			{
				BLSoft.ErrorLog.Log("Error disconnecting to the server: " + ex.Message);
				return false;
			}
			return true;
		}

		/// <summary>
		/// This handler and the four below run on every keystroke or selection and copy the value
		/// into Globals at once.
		/// </summary>
		private void textBoxMySQLServer_TextChanged(object sender, EventArgs e)
		{
			Globals.MySQLServer = textBoxMySQLServer.Text;
		}

		private void comboBoxDatabase_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The list is a DropDownList, so only the listed database names can be chosen here.
			Globals.DatabaseName = comboBoxDatabase.Text;
		}

		private void textBoxMySQLPort_TextChanged(object sender, EventArgs e)
		{
			Globals.MySQLPort = textBoxMySQLPort.Text;
		}

		private void textBoxMySQLUserid_TextChanged(object sender, EventArgs e)
		{
			Globals.MySQLUserid = textBoxMySQLUserid.Text;
		}

		private void textBoxMySQLPassword_TextChanged(object sender, EventArgs e)
		{
			Globals.MySQLPassword = textBoxMySQLPassword.Text;
		}
	}
}
