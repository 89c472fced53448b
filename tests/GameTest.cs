using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in keeps static state, so the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Boots the game through the example's own scene set-up, with a fresh save folder.</summary>
public abstract class GameTest : IDisposable
{
	protected readonly string Saves = Path.Combine(Path.GetTempPath(), "coinpusher-test-" + Guid.NewGuid().ToString("N"));

	/// <summary>Starts the game on that device locale and waits for the main scene.</summary>
	protected void Boot(string lang = "en_US.UTF-8")
	{
		Environment.SetEnvironmentVariable("LANG", lang);
		GameScenes.Boot(Saves);
		Run("wait 8");
	}

	protected static string Run(string command) { return Commands.Run(command); }

	protected static GameManager Game { get { return GameManager.Instance; } }

	protected static GameObject Find(string name) { return GameObject.Find(name); }

	protected static string TextOf(string name) { return Find(name).GetComponent<Text>().text; }

	protected static GameObject[] Pieces(string tag) { return GameObject.FindGameObjectsWithTag(tag); }

	/// <summary>Starts a game and waits for its first bonus chest, whose bonus the test then sets.</summary>
	protected static BonusChestValue FirstBonusChest()
	{
		Run("press NewGame");
		Run("wait 10");
		return Pieces("BonusChest").Single().GetComponent<BonusChestValue>();
	}

	protected static bool Logged(string part) { return EngineHost.Log.Any(line => line.Contains(part)); }

	protected static AndroidPopUp Dialog { get { return AndroidPopUp.Open.FirstOrDefault(); } }

	public void Dispose()
	{
		EngineHost.Reset();
		if (Directory.Exists(Saves)) Directory.Delete(Saves, true);
	}
}
