extern alias server;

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
}
