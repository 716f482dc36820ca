// Stand-in for the game's web host: a small HTTP/1.1 server on 127.0.0.1 that takes a proxy's CONNECT and answers the https requests for database_main.php and time_in_sec.php in it, with a self-signed certificate kept in game-server-cert.pem (trusted through SSL_CERT_FILE).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;

namespace GameServer
{
	public class Server
	{
		public static readonly string CertificateFile = Path.GetFullPath("game-server-cert.pem");
		static readonly string KeyFile = Path.GetFullPath("game-server-key.pem");
		static readonly X509Certificate2 certificate = LoadCertificate();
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
				_ = Task.Factory.StartNew(() => Serve(client), TaskCreationOptions.LongRunning);
			}
		}

		void Serve(TcpClient client)
		{
			using (client)
			{
				Stream stream = client.GetStream();
				string[] connect = ReadLine(stream).Split(' ');
				if (connect[0] != "CONNECT")
					return;
				while (ReadLine(stream).Length > 0) { }
				stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection established\r\n\r\n"));
				SslStream tls = new SslStream(stream);
				tls.AuthenticateAsServer(certificate);
				stream = tls;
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
				Console.WriteLine("GameServer: " + requestLine[0] + " https://" + connect[1] + requestLine[1] + " " + Encoding.UTF8.GetString(body) + " -> " + reply);

				byte[] bytes = Encoding.UTF8.GetBytes(reply);
				stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: " + bytes.Length + "\r\nConnection: close\r\n\r\n"));
				stream.Write(bytes);
			}
		}

		static X509Certificate2 LoadCertificate()
		{
			if (!File.Exists(CertificateFile) || !File.Exists(KeyFile))
				using (RSA key = RSA.Create(2048))
				{
					CertificateRequest request = new CertificateRequest("CN=game-server.example", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
					SubjectAlternativeNameBuilder names = new SubjectAlternativeNameBuilder();
					names.AddDnsName("game-server.example");
					names.AddDnsName("time.example");
					request.CertificateExtensions.Add(names.Build());
					using (X509Certificate2 created = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(10)))
					{
						File.WriteAllText(KeyFile, key.ExportPkcs8PrivateKeyPem());
						File.WriteAllText(CertificateFile, created.ExportCertificatePem());
					}
				}
			return X509Certificate2.CreateFromPemFile(CertificateFile, KeyFile);
		}

		static string ReadLine(Stream stream)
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
