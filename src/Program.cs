using System;
using System.Windows.Forms;

namespace ElectionParser
{
	/// <summary>
	/// The application's entry point.
	/// </summary>
	static class Program
	{
		/// <summary>
		/// Runs the main form.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new FormMain());
		}
	}
}
