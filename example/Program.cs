// Starts the game as the device would: loads scene 0 and runs frames on the simulated clock, while
// the player's commands come from standard input. Saves go to the folder given as the first
// argument, else $COINPUSHER_SAVES, else ./saves, so that a second run is a returning player.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		string saves = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("COINPUSHER_SAVES") ?? Path.Combine(Directory.GetCurrentDirectory(), "saves");
		GameScenes.Boot(Path.GetFullPath(saves));
		if (!Console.IsInputRedirected) Console.WriteLine(Commands.Help);
		string line;
		while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			if (Console.IsInputRedirected) Console.WriteLine("> " + line);
			string said = Commands.Run(line);
			if (said != "") Console.WriteLine(said);
		}
	}
}
