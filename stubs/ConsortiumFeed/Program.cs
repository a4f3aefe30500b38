// Stand-in for the results consortium's feed server, to run the program against on this machine.
//   mono ConsortiumFeed.exe <port> <login> <password> <live-results file> <advance-results file>
// Listens on 127.0.0.1:<port>. The first request must be the login [I;login;password;...]; a wrong
// one gets an error line and the connection is closed. [L;...] sends the lines of the live-results
// file as they stand, [A;...] those of the advance-results file, a fifth of a second apart as a feed
// trickles its reports in; [F;...] closes the connection.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ConsortiumFeed
{
	class Program
	{
		static void Main(string[] args)
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, Int32.Parse(args[0]));
			listener.Start();
			Console.WriteLine("Feed listening on 127.0.0.1:" + args[0]);
			while (true)
			{
				TcpClient client = listener.AcceptTcpClient();
				new Thread(() => Serve(client, args)) { IsBackground = true }.Start();
			}
		}

		/// <summary>
		/// Answers one connection's requests, one a line, until it logs out or closes.
		/// </summary>
		static void Serve(TcpClient client, string[] args)
		{
			try
			{
				using (client)
				using (StreamReader reader = new StreamReader(client.GetStream(), Encoding.ASCII))
				using (StreamWriter writer = new StreamWriter(client.GetStream(), Encoding.ASCII) { AutoFlush = true })
				{
					bool loggedIn = false;
					string line;
					while ((line = reader.ReadLine()) != null)
					{
						int start = line.IndexOf('[');
						int end = line.IndexOf(']');
						if (start < 0 || end < start)
							continue;
						string[] fields = line.Substring(start + 1, end - start - 1).Split(';');
						Console.WriteLine("Request " + fields[0]);
						if (!loggedIn)
						{
							loggedIn = fields[0] == "I" && fields.Length > 2 && fields[1] == args[1] && fields[2] == args[2];
							if (!loggedIn)
							{
								writer.Write("Login refused\r\n");
								return;
							}
						}
						else if (fields[0] == "L" || fields[0] == "A")
						{
							foreach (string report in File.ReadAllLines(fields[0] == "L" ? args[3] : args[4]))
							{
								writer.Write(report + "\r\n");
								Thread.Sleep(200);
							}
						}
						else if (fields[0] == "F")
						{
							return;
						}
					}
				}
			}
			catch (IOException ex)
			{
				Console.WriteLine("Connection lost: " + ex.Message);
			}
		}
	}
}
