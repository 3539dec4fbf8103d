using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using UnityEngine;

/// <summary>
/// The host: starts the game at level 0 as a device does and runs its frames in real time while it
/// reads typed commands from standard input, or from the script file given as argument.
/// `--parts` shows the SimpleRotate and jsDrawGizmo example alone.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		Console.OutputEncoding = System.Text.Encoding.UTF8;
		if (args.Length > 0 && args[0] == "--parts")
		{
			Console.Write(Commands.Run("parts"));
			return;
		}
		bool bScript = args.Length > 0;
		TextReader input = bScript ? new StreamReader(args[0]) : Console.In;
		BlockingCollection<string> lines = new BlockingCollection<string>();
		Thread reader = new Thread(() =>
		{
			string s;
			while ((s = input.ReadLine()) != null)
				lines.Add(s);
			lines.CompleteAdding();
		});
		reader.IsBackground = true;
		reader.Start();

		Levels.Register();
		Host.Start(0);
		while (Application.isPlaying && !lines.IsCompleted)
		{
			string line;
			if (!lines.TryTake(out line))
				Commands.Wait(0);
			else
			{
				if (bScript)
					Console.WriteLine("> " + line);
				Console.Write(Commands.Run(line));
			}
		}
		Application.Quit();
	}
}
