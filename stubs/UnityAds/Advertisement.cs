// Stand-in for the Unity Ads service (no ad network here): an ad is always ready and "plays" at
// once, reporting Finished unless a test has set another result or made it not ready.
using System;
using UnityEngine;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		/// <summary>What IsReady answers; a test may change it.</summary>
		public static bool Ready = true;

		/// <summary>What the next ad reports; a test may change it.</summary>
		public static ShowResult Result = ShowResult.Finished;

		static Advertisement()
		{
			EngineHost.Resetting += () => { Ready = true; Result = ShowResult.Finished; };
		}

		public static bool IsReady(string placementId) { return Ready; }

		public static void Show(string placementId, ShowOptions options)
		{
			Debug.Log("[ad] " + placementId + " played: " + Result);
			if (options != null && options.resultCallback != null) options.resultCallback(Result);
		}
	}
}
