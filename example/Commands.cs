// The example host's player: one typed command a line, as a player would tap, slide and answer,
// plus the physics that carries pieces over the payout edge or off a side.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Run splits a line into words and dispatches on the first one. The wait, show and faulty commands
/// return at once. Every other command falls through to a single EngineHost.Frame, so its effect
/// shows up one frame later.
/// </summary>
public static class Commands
{
	/// <summary>
	/// Program prints this when input comes from a terminal, and Usage puts it after "commands: "
	/// as the reply to any command that cannot be parsed.
	/// </summary>
	public const string Help = "wait S | press NAME | slide NAME VALUE | answer YES|NO|RATED|REMIND|DECLINED|OK | edge TAG [N] | lose TAG [N] | show | quit";

	const string Usage = "commands: " + Help;

	/// <summary>Runs one command, then one frame; returns what it has to say (mostly nothing).</summary>
	public static string Run(string line)
	{
		// RemoveEmptyEntries makes repeated spaces harmless, so "press  SpawnSlot1" still gives
		// two words. A blank line returns "" without running a frame.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return "";
		string said = "";
		double seconds;
		float value;
		AndroidDialogResult result;
		int count = 1;
		switch (words[0])
		{
			case "wait":
				// InvariantCulture makes "0.5" parse with a dot whatever the machine's locale is.
				// A wait advances the clock and returns without the extra frame.
				if (words.Length < 2 || !double.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) return Usage;
				EngineHost.Advance(seconds);
				return "";
			case "press":
				if (words.Length < 2) return Usage;
				said = Press(words[1]);
				break;
			case "slide":
				if (words.Length < 3 || !float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out value)) return Usage;
				GameObject slider = GameObject.Find(words[1]);
				if (slider == null || slider.GetComponent<Slider>() == null) return "no slider " + words[1] + " on screen";
				slider.GetComponent<Slider>().value = value;
				break;
			case "answer":
				if (words.Length < 2 || !TryAnswer(words[1], out result)) return Usage;
				// Open lists the dialogs oldest first, so the answer always goes to the oldest
				// waiting dialog.
				if (AndroidPopUp.Open.Count == 0) return "no dialog is open";
				AndroidPopUp.Open[0].Answer(result);
				break;
			case "edge":
			case "lose":
				// count stays 1 when N is left out. A third word that is not a number gives Usage
				// rather than being ignored.
				if (words.Length < 2 || (words.Length > 2 && !int.TryParse(words[2], out count))) return Usage;
				// edge goes to the payout trigger and lose goes to the left side trigger. No
				// command here reaches SideCollectorRight.
				said = Touch(words[0] == "edge" ? "CoinCollector" : "SideCollectorLeft", words[1], count);
				break;
			case "show":
				return Show();
			default:
				return Usage;
		}
		EngineHost.Frame();
		return said;
	}

	// OK closes a message, which the plug-in hands on as CLOSED.
	static bool TryAnswer(string word, out AndroidDialogResult result)
	{
		// The OK check ignores case, so "ok" also gives CLOSED.
		if (string.Equals(word, "OK", StringComparison.OrdinalIgnoreCase)) { result = AndroidDialogResult.CLOSED; return true; }
		// Enum.TryParse also accepts numbers: "2" parses to RATED and is accepted, while "9"
		// parses but is not defined, so IsDefined turns it away.
		return Enum.TryParse(word, true, out result) && Enum.IsDefined(result);
	}

	// A button wired to the method goes through the button; any other name calls the public method.
	static string Press(string method)
	{
		// First pass looks for a button whose onClick delegate has that method name. For example,
		// "press SpawnSlot1" goes through PlayButton, which GameScenes wires to
		// GameManager.SpawnSlot1.
		foreach (GameObject go in EngineHost.Live())
		{
			Button button = go.GetComponent<Button>();
			if (button != null && button.onClick != null && button.onClick.Method.Name == method)
			{
				button.Press();
				return "";
			}
		}
		// Second pass calls the method on the first script, in Live() order, that has a public
		// parameterless instance method of that name; at most one script is called.
		foreach (GameObject go in EngineHost.Live())
		{
			foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>())
			{
				// Type.EmptyTypes limits the lookup to the overload that takes no arguments.
				MethodInfo found = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null);
				if (found == null) continue;
				EngineHost.Send(script, method);
				return "";
			}
		}
		return "nothing on screen answers " + method;
	}

	// The N oldest live pieces with that tag reach the trigger.
	static string Touch(string trigger, string tag, int count)
	{
		// The collectors exist only in a machine scene, so in the menu scene Find gives null.
		GameObject collector = GameObject.Find(trigger);
		if (collector == null) return "no machine is running";
		// Take gives fewer pieces when fewer are live, and the reply counts what was sent: "edge
		// Coin 5" with three coins live says "3 Coin over the edge".
		List<GameObject> pieces = EngineHost.Live().Where(go => go.CompareTag(tag)).Take(count).ToList();
		// Each piece's own Collider is passed to OnTriggerEnter, as the physics would do when the
		// piece enters the trigger.
		foreach (GameObject piece in pieces) EngineHost.SendMessage(collector, "OnTriggerEnter", piece.GetComponent<Collider>());
		return pieces.Count + " " + tag + (trigger == "CoinCollector" ? " over the edge" : " lost");
	}

	static string Show()
	{
		StringBuilder screen = new StringBuilder();
		List<GameObject> live = EngineHost.Live();
		// Only active objects with non-empty text are shown, with line breaks turned into " / ".
		foreach (GameObject go in live.Where(g => g.activeInHierarchy))
		{
			Text text = go.GetComponent<Text>();
			if (text != null && text.text != "") screen.AppendLine(go.name + ": " + text.text.Replace("\n", " / "));
		}
		// Panels are recognised only by a name ending in "Panel".
		screen.AppendLine("panels: " + string.Join(", ", live.Where(g => g.activeInHierarchy && g.name.EndsWith("Panel")).Select(g => g.name)));
		screen.AppendLine("buttons on: " + string.Join(", ", live.Where(g => g.activeInHierarchy && g.GetComponent<Button>() != null && g.GetComponent<Button>().enabled).Select(g => g.name)));
		// Pieces are counted by tag over all live objects, active or not.
		screen.AppendLine("pieces: " + string.Join(", ", new[] { "Coin", "CoinChest", "BonusChest" }.Select(tag => live.Count(g => g.CompareTag(tag)) + " " + tag)));
		// Slots and the next and previous flags appear only while an active CollectionsLoader
		// exists, that is, while the collections panel is shown.
		CollectionsLoader loader = live.Select(g => g.GetComponent<CollectionsLoader>()).FirstOrDefault(l => l != null && l.gameObject.activeInHierarchy);
		if (loader != null)
		{
			screen.AppendLine("slots: " + string.Join(", ", loader.PlaceHolderImage.Select((slot, i) => i + "=" + slot.GetComponent<RawImage>().texture.name)));
			screen.AppendLine("next: " + loader.nextCollButton.activeSelf + ", previous: " + loader.prevCollButton.activeSelf);
		}
		foreach (GameObject go in live)
		{
			Animation anim = go.GetComponent<Animation>();
			// A negative speed on the last clip played is reported as playing backwards.
			if (anim != null && anim.LastPlayed != null) screen.AppendLine(go.name + " played " + anim.LastPlayed + (anim[anim.LastPlayed].speed < 0 ? " backwards" : ""));
		}
		foreach (AndroidPopUp dialog in AndroidPopUp.Open) screen.AppendLine("dialog: " + dialog.title + ": " + dialog.message);
		// TrimEnd drops the newline after the last line.
		return screen.ToString().TrimEnd();
	}
}
