extern alias server;
using System;
using System.Diagnostics;
using System.Threading;

// The server stand-in in this process on 17470, the port csGame dials; started once for the whole run.
public static class ServerFixture
{
	static bool bStarted;

	// starts it on the first call
	public static void Start()
	{
		lock (typeof(ServerFixture))
		{
			if (bStarted)
				return;
			bStarted = true;
			server::Program.Start(17470);
		}
	}

	// runs step (frames) until bDone, for up to nSeconds of wall-clock time while the network works
	public static void Until( Func<bool> bDone, int nSeconds, Action step )
	{
		Stopwatch sw = Stopwatch.StartNew();
		while (!bDone() && sw.ElapsedMilliseconds < nSeconds * 1000)
		{
			if (step != null)
				step();
			Thread.Sleep(1);
		}
		Xunit.Assert.True(bDone());
	}
}
