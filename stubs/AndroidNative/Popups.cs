// Stand-in for the Android native plug-in's dialogs and utilities (no device here): a dialog
// prints its title and text and stays open until the host answers it; the answer goes to
// ActionComplete. Messages, the preloader and the rating page only print.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum AndroidDialogResult { YES, NO, RATED, REMIND, DECLINED, CLOSED }

public enum AndroidDialogTheme { ThemeDeviceDefaultDark }

/// <summary>What the three dialogs share; the stand-in's own.</summary>
public abstract class AndroidPopUp
{
	private static readonly List<AndroidPopUp> open = new List<AndroidPopUp>();

	public readonly string title;
	public readonly string message;

	public event Action<AndroidDialogResult> ActionComplete;

	static AndroidPopUp()
	{
		EngineHost.Resetting += () => open.Clear();
	}

	protected AndroidPopUp(string title, string message, string buttons)
	{
		this.title = title;
		this.message = message;
		open.Add(this);
		Debug.Log("[dialog] " + title + ": " + message + " [" + buttons + "]");
	}

	/// <summary>The dialogs still waiting for an answer, oldest first.</summary>
	public static List<AndroidPopUp> Open { get { return new List<AndroidPopUp>(open); } }

	/// <summary>The player's answer: closes the dialog and hands the answer on.</summary>
	public void Answer(AndroidDialogResult result)
	{
		open.Remove(this);
		Debug.Log("[dialog] " + title + " answered " + result);
		if (ActionComplete != null) ActionComplete(result);
	}
}

public class AndroidDialog : AndroidPopUp
{
	private AndroidDialog(string title, string message, string yes, string no) : base(title, message, yes + "/" + no) { }

	public static AndroidDialog Create(string title, string message) { return Create(title, message, "YES", "NO"); }

	public static AndroidDialog Create(string title, string message, string yes, string no) { return new AndroidDialog(title, message, yes, no); }
}

public class AndroidMessage : AndroidPopUp
{
	private AndroidMessage(string title, string message) : base(title, message, "OK") { }

	public static AndroidMessage Create(string title, string message) { return new AndroidMessage(title, message); }
}

public class AndroidRateUsPopUp : AndroidPopUp
{
	private AndroidRateUsPopUp(string title, string message, string url) : base(title, message, "RATED/REMIND/DECLINED " + url) { }

	public static AndroidRateUsPopUp Create(string title, string message, string url) { return new AndroidRateUsPopUp(title, message, url); }
}

public static class AN_PoupsProxy
{
	public static void showMessage(string title, string message, AndroidDialogTheme theme) { Debug.Log("[message] " + title + ": " + message); }
}

public static class AndroidNativeUtility
{
	public static void ShowPreloader(string title, string message) { Debug.Log("[preloader] " + title + ": " + message); }

	public static void HidePreloader() { Debug.Log("[preloader hidden]"); }

	public static void OpenAppRatingPage(string url) { Debug.Log("[rating page] " + url); }
}
