// Stands in for the notice server http://notice.example/notice/: serves the list page and the PNGs of a folder.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

public static class NoticeServer {
	static TcpListener listener;

	// Listens on 127.0.0.1:port (0 = a free port) and returns the port.
	public static int Start(int port, string folder) {
		listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		TcpListener l = listener;
		new Thread(() => {
			try {
				while (true) {
					TcpClient c = l.AcceptTcpClient();
					ThreadPool.QueueUserWorkItem(_ => Serve(c, folder));
				}
			} catch (Exception) { }
		}) { IsBackground = true }.Start();
		port = ((IPEndPoint)l.LocalEndpoint).Port;
		Debug.Log("Notice server on 127.0.0.1:" + port + " serving " + folder);
		return port;
	}

	public static void Stop() { listener.Stop(); }

	// Takes proxy-style ("GET http://notice.example/notice/x HTTP/1.1") and plain-path requests.
	static void Serve(TcpClient c, string folder) {
		using (c) {
			NetworkStream s = c.GetStream();
			StreamReader r = new StreamReader(s, Encoding.ASCII);
			string[] req = (r.ReadLine() ?? "").Split(' ');
			while (!string.IsNullOrEmpty(r.ReadLine())) { }
			string file = req.Length > 1 ? req[1].Substring(req[1].LastIndexOf('/') + 1) : "";
			string status = "200 OK", type = "image/png";
			byte[] body;
			if (file.EndsWith(".html")) {
				type = "text/html";
				body = Encoding.UTF8.GetBytes(string.Join(" ", Directory.GetFiles(folder, "*.png").Select(Path.GetFileName)
					.OrderBy(f => f, StringComparer.Ordinal).Select(f => "http://notice.example/notice/" + f)));
			} else if (file.EndsWith(".png") && File.Exists(Path.Combine(folder, file))) {
				body = File.ReadAllBytes(Path.Combine(folder, file));
			} else {
				status = "404 Not Found";
				type = "text/plain";
				body = Encoding.ASCII.GetBytes("not found");
			}
			byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: " + type + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
			s.Write(head, 0, head.Length);
			s.Write(body, 0, body.Length);
		}
	}
}
