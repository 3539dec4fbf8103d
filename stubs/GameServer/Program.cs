// Stand-in for the game's server: listens on 127.0.0.1 (port 17470, or the first argument) and speaks
// the framing of the game's csNetwork: pages answered from an in-memory player table, rooms, matchmaking,
// talk between the two players of a game, pings. Typing "down N" announces a shutdown in N seconds;
// "version V" refuses the log-in of a game older than version V (as a server does after an update).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public static class Program
{
	public static readonly object		sync = new object();	// guards every table and link
	internal static readonly List<Link>	links = new List<Link>();
	public static Version				verMin = new Version(0, 0);	// the oldest game version served

	static void Main( string[] args )
	{
		int nPort = args.Length > 0 ? int.Parse(args[0]) : 17470;
		TcpListener listener = new TcpListener(IPAddress.Loopback, nPort);
		listener.Start();
		Console.WriteLine("game server on 127.0.0.1:" + nPort);
		Console.CancelKeyPress += (s, e) => Down(0);
		new Thread(Commands) { IsBackground = true }.Start();
		Accept(listener);
	}
	// the server inside another program (the tests): listens on 127.0.0.1:nPort (0: a free one) from a
	// background thread; returns the port
	public static int Start( int nPort )
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, nPort);
		listener.Start();
		new Thread(() => Accept(listener)) { IsBackground = true }.Start();
		return ((IPEndPoint)listener.LocalEndpoint).Port;
	}
	static void Accept( TcpListener listener )
	{
		while (true)
		{
			Link c = new Link(listener.AcceptTcpClient());
			lock (sync)
				links.Add(c);
			new Thread(c.Run) { IsBackground = true }.Start();
		}
	}
	static void Commands()
	{
		string s;
		while ((s = Console.ReadLine()) != null)
		{
			string[] w = s.Trim().Split(' ');
			if (w.Length == 2 && w[0] == "down")
				Down(int.Parse(w[1]));
			if (w.Length == 2 && w[0] == "version")
				verMin = new Version(w[1]);
		}
	}
	// the system notice of a shutdown in nSeconds; at 0 the server stops
	static void Down( int nSeconds )
	{
		MemoryStream ms = new MemoryStream();
		BinaryWriter b = new BinaryWriter(ms);
		b.Write((byte)1);
		b.Write(nSeconds);
		b.Write(0);
		b.Write(0);
		b.Write(-1);
		lock (sync)
		{
			foreach (Link c in links)
				c.Send(Link.PK.Notify, w => w.Write(ms.ToArray()));
		}
		Console.WriteLine("shutdown in " + nSeconds + "s announced");
		if (nSeconds > 0)
			new Timer(o => Down(0), null, nSeconds * 1000, Timeout.Infinite);
		else
			Environment.Exit(0);
	}
}
