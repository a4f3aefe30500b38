// Stand-in for AgentStatus of the maker's shared library (namespace ReaderUtils), which no package
// registry serves. Only the members this program calls; written from their callers. The table it
// writes, agent_status, is in sql/election.sql.
using System;
using BLSoft;
using MySql.Data.MySqlClient;

namespace ReaderUtils
{
	/// <summary>
	/// Writes a program's status into the agent_status table of its election database.
	/// </summary>
	public class AgentStatus
	{
		#region Fields

		private string		m_connectionString		= string.Empty;

		#endregion

		#region Construction

		/// <summary>
		/// Constructor for an agent with no database yet; its heartbeats are only logged as failed.
		/// </summary>
		public AgentStatus()
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public AgentStatus(string server, int port, string database, string userid, string password)
		{
			MySqlConnectionStringBuilder connectionString = new MySqlConnectionStringBuilder("data source=" + server + ";port=" + port + ";database=" + database);
			connectionString.UserID = userid;
			connectionString.Password = password;
			m_connectionString = connectionString.ConnectionString;
		}

		#endregion

		#region Properties

		/// <summary>
		/// The name of the agent's row.
		/// </summary>
		public string ModuleName { get; set; }

		#endregion

		#region Methods

		/// <summary>
		/// Replaces the module's row with the given state and the time of the call. A failure is
		/// logged, never thrown.
		/// </summary>
		public void HeartBeat(bool running, string status, int n)
		{
			try
			{
				using (MySqlConnection connection = new MySqlConnection(m_connectionString))
				using (MySqlCommand command = new MySqlCommand("REPLACE INTO agent_status (module_name, running, status, n, updated) VALUES (@module, @running, @status, @n, NOW())", connection))
				{
					command.Parameters.AddWithValue("@module", this.ModuleName);
					command.Parameters.AddWithValue("@running", running);
					command.Parameters.AddWithValue("@status", status);
					command.Parameters.AddWithValue("@n", n);
					connection.Open();
					command.ExecuteNonQuery();
				}
			}
			catch (Exception ex)
			{
				ErrorLog.Log(ErrorLogType.Exception, "AgentStatus.HeartBeat(): " + ex.Message);
			}
		}

		#endregion
	}
}
