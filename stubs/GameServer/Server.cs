// Stand-in for the game's web host: a small HTTP/1.1 server on 127.0.0.1 that takes proxy-style requests for database_main.php and time_in_sec.php.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace GameServer
{
	public class Server
	{
		TcpListener listener;
		readonly Database database = new Database(Database.LoadRedeemCodes());

		public int Start(int port)
		{
			listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			Task.Run(AcceptLoop);
			return ((IPEndPoint)listener.LocalEndpoint).Port;
		}

		public void Stop()
		{
			listener.Stop();
		}

		async Task AcceptLoop()
		{
			while (true)
			{
				TcpClient client;
				try
				{
					client = await listener.AcceptTcpClientAsync();
				}
				catch (Exception)
				{
					return;
				}
				_ = Task.Run(() => Serve(client));
			}
		}

		void Serve(TcpClient client)
		{
			using (client)
			{
				NetworkStream stream = client.GetStream();
				string[] requestLine = ReadLine(stream).Split(' ');
				if (requestLine.Length < 2)
					return;
				var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
				for (string line = ReadLine(stream); line.Length > 0; line = ReadLine(stream))
					headers[line.Substring(0, line.IndexOf(':'))] = line.Substring(line.IndexOf(':') + 1).Trim();
				byte[] body = new byte[headers.TryGetValue("Content-Length", out string length) ? int.Parse(length) : 0];
				for (int read = 0; read < body.Length; )
					read += stream.Read(body, read, body.Length - read);

				Uri uri = new Uri(new Uri("http://localhost/"), requestLine[1]);
				Dictionary<string, string> form = ParseForm(uri.Query.TrimStart('?') + "&" + Encoding.UTF8.GetString(body));
				string status = "200 OK", reply;
				if (uri.AbsolutePath.EndsWith("/database_main.php"))
					reply = database.Answer(form);
				else if (uri.AbsolutePath.EndsWith("/time_in_sec.php"))
					reply = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
				else
				{
					status = "404 Not Found";
					reply = "not found";
				}
				Console.WriteLine("GameServer: " + requestLine[0] + " " + requestLine[1] + " " + Encoding.UTF8.GetString(body) + " -> " + reply);

				byte[] bytes = Encoding.UTF8.GetBytes(reply);
				stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: " + bytes.Length + "\r\nConnection: close\r\n\r\n"));
				stream.Write(bytes);
			}
		}

		static string ReadLine(NetworkStream stream)
		{
			var line = new StringBuilder();
			for (int b = stream.ReadByte(); b >= 0 && b != '\n'; b = stream.ReadByte())
				if (b != '\r')
					line.Append((char)b);
			return line.ToString();
		}

		static Dictionary<string, string> ParseForm(string text)
		{
			var form = new Dictionary<string, string>();
			foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				string[] keyValue = pair.Split('=', 2);
				form[Decode(keyValue[0])] = keyValue.Length > 1 ? Decode(keyValue[1]) : string.Empty;
			}
			return form;
		}

		static string Decode(string text)
		{
			return Uri.UnescapeDataString(text.Replace('+', ' '));
		}
	}
}
