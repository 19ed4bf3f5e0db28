// Stand-in for the game's score server (not the real one): answers GET /getscore.php with a text file's contents.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ScoresServer
{
	public static class Server
	{
		// Usage: ScoresServer <port> <file>. Reached directly or as the http_proxy for www.scores.example.
		public static void Main(string[] args)
		{
			Start(int.Parse(args[0]), args[1]);
			Console.WriteLine("Score server stand-in on 127.0.0.1:" + args[0] + " (Ctrl+C to stop)");
			Thread.Sleep(Timeout.Infinite);
		}

		// Serves on 127.0.0.1 in the background until the returned listener is stopped. A plain
		// socket, since HttpListener would refuse proxy-form requests for another host.
		public static TcpListener Start(int port, string file)
		{
			var listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			new Thread(() => {
				while (true)
				{
					TcpClient client;
					try { client = listener.AcceptTcpClient(); } catch (Exception) { return; }
					using (client) try { Answer(client.GetStream(), file); } catch (IOException) { }
				}
			}) { IsBackground = true }.Start();
			return listener;
		}

		static void Answer(NetworkStream stream, string file)
		{
			var reader = new StreamReader(stream, Encoding.ASCII);
			string[] request = (reader.ReadLine() ?? "").Split(' ');
			while (!string.IsNullOrEmpty(reader.ReadLine())) { }
			bool found = request.Length == 3 && request[0] == "GET" && new Uri(new Uri("http://127.0.0.1/"), request[1]).AbsolutePath == "/getscore.php";
			byte[] body = Encoding.UTF8.GetBytes(found ? File.ReadAllText(file) : "Not found");
			stream.Write(Encoding.ASCII.GetBytes((found ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found")
				+ "\r\nContent-Type: text/plain\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n"));
			stream.Write(body);
		}
	}
}
