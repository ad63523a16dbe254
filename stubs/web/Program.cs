// Stand-in for the two web servers the game calls, run on this machine: the subscribe endpoint and the
// reverse geocoding service. The game's requests reach it proxy-style through WWW_PROXY, with their own
// host names, so it listens on every host name of its port. Start: dotnet run --project stubs/web [-- PORT]
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Text;
using System.Threading;

public static class WebStandIn
{
	// Every request's path and query, in the order received.
	public static readonly List<string> Received = new List<string>();

	// A small table of countries, each a box of latitude (south, north) and longitude (west, east).
	static readonly (string code, string country, float south, float north, float west, float east)[] Countries =
	{
		("PK", "Pakistan", 23.6f, 37.1f, 60.9f, 77.8f),
		("GB", "United Kingdom", 49.9f, 58.7f, -8.2f, 1.8f),
		("US", "United States", 24.5f, 49.4f, -124.8f, -66.9f),
		("BR", "Brazil", -33.8f, 5.3f, -74.0f, -34.8f),
		("AU", "Australia", -43.7f, -10.7f, 113.2f, 153.6f),
	};

	public static void Main(string[] args)
	{
		string port = args.Length > 0 ? args[0] : "8085";
		Start(port);
		Console.WriteLine("web stand-in listening on port " + port);
		Thread.Sleep(Timeout.Infinite);
	}

	public static HttpListener Start(string port)
	{
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://*:" + port + "/");
		listener.Start();
		new Thread(() =>
		{
			while (listener.IsListening)
				Answer(listener.GetContext());
		}) { IsBackground = true }.Start();
		return listener;
	}

	static void Answer(HttpListenerContext context)
	{
		HttpListenerRequest request = context.Request;
		lock (Received)
			Received.Add(request.Url.PathAndQuery);
		string body;
		if (request.Url.AbsolutePath == "/xee/subscribe.php")
		{
			Console.WriteLine("subscriber: name=" + request.QueryString["name"] + " email=" + request.QueryString["email"] + " city=" + request.QueryString["city"]);
			body = "OK";
		}
		else if (request.Url.AbsolutePath == "/maps/api/geocode/xml")
		{
			string[] point = request.QueryString["latlng"].Split(',');
			body = Geocode(float.Parse(point[0], CultureInfo.InvariantCulture), float.Parse(point[1], CultureInfo.InvariantCulture));
		}
		else
		{
			context.Response.StatusCode = 404;
			body = "Not Found";
		}
		byte[] bytes = Encoding.UTF8.GetBytes(body);
		context.Response.OutputStream.Write(bytes, 0, bytes.Length);
		context.Response.Close();
	}

	// The country whose box holds the point, in the geocoding service's XML shape, or ZERO_RESULTS.
	static string Geocode(float latitude, float longitude)
	{
		foreach (var c in Countries)
			if (latitude >= c.south && latitude <= c.north && longitude >= c.west && longitude <= c.east)
				return "<GeocodeResponse><status>OK</status><result><address_component><long_name>" + c.country
					+ "</long_name><short_name>" + c.code + "</short_name><type>country</type><type>political</type>"
					+ "</address_component></result></GeocodeResponse>";
		return "<GeocodeResponse><status>ZERO_RESULTS</status></GeocodeResponse>";
	}
}
