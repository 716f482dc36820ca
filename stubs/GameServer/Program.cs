// Stand-in for the game's server: starts the server on 127.0.0.1 (port from the first argument, default 8080) and runs until killed.
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			int port = new Server().Start(args.Length > 0 ? int.Parse(args[0]) : 8080);
			Console.WriteLine("Game server stand-in listening on http://127.0.0.1:" + port + " (use it as http_proxy, and " + Server.CertificateFile + " as SSL_CERT_FILE)");
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
