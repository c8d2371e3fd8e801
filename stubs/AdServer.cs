// Stand-in for the house-ad service: a plain HTTP server on 127.0.0.1 answering what houseadnew
// asks. houseadnew keeps its URL; its requests reach this server through the standard proxy
// setting (HttpClient.DefaultProxy, or http_proxy) pointed at it.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public static class AdServer
{
	public const string ClickUrl = "http://ads.example/click.php?ad=1";
	public const string ImageUrl = "http://ads.example/banner.png";
	public const string LinkUrl = "http://ads.example/landing.html";

	// The banner art is a blank 1x1 PNG.
	public static readonly byte[] Banner = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC");

	/// <summary>Starts answering on a free port of 127.0.0.1 and returns the port.</summary>
	public static int Start()
	{
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		Task.Run(async () =>
		{
			while (true)
			{
				var client = await listener.AcceptTcpClientAsync();
				_ = Task.Run(() => Answer(client));
			}
		});
		return ((IPEndPoint)listener.LocalEndpoint).Port;
	}

	// The banner request gets "ok-vg-<click url>-vg-<image url>", the image url the banner art,
	// the click url with "&givelink=1" the link to open.
	static void Answer(TcpClient client)
	{
		using (client)
		{
			var stream = client.GetStream();
			var reader = new StreamReader(stream, Encoding.ASCII);
			string[] request = (reader.ReadLine() ?? "").Split(' ');
			while (!string.IsNullOrEmpty(reader.ReadLine())) { }
			string url = request.Length > 1 ? request[1] : "";
			byte[] body = url.Contains("md.request.php") ? Encoding.UTF8.GetBytes("ok-vg-" + ClickUrl + "-vg-" + ImageUrl)
				: url.Contains("givelink=1") ? Encoding.UTF8.GetBytes(LinkUrl)
				: url.EndsWith("/banner.png") ? Banner : null;
			string head = body == null ? "404 Not Found" : "200 OK";
			stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 " + head + "\r\nContent-Length: " + (body?.Length ?? 0) + "\r\nConnection: close\r\n\r\n"));
			if (body != null) stream.Write(body);
		}
	}
}
