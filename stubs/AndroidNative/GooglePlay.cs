// Stand-in for the Android native plug-in's Google Play games services (no sign-in service or game
// server here): Connect signs in the device's account, achievements are unlocked by id, scores
// are kept per board and player, and the "UI" calls print what they would show.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public enum GPConnectionState { STATE_DISCONNECTED, STATE_CONNECTED }

public enum GPBoardTimeSpan { ALL_TIME }

public enum GPCollectionType { GLOBAL }

public class GooglePlayResult
{
	public bool isSuccess;
	public string message;
}

public class GooglePlayConnectionResult
{
	public bool IsSuccess;
	public string code;
}

public class GP_AchievementResult : GooglePlayResult
{
	public string achievementId;
}

public class GP_LeaderboardResult : GooglePlayResult
{
	public GPLeaderBoard Leaderboard;
}

public class GooglePlayGiftRequestResult
{
	public string code;
}

public class GPGameRequest { }

public class GooglePlayerTemplate
{
	public string playerId;
	public string name;
	public bool hasIconImage;
	public Texture icon;
}

public class GPScore
{
	public int Rank;
	public long LongScore;
	public string PlayerId;
}

public class GPLeaderBoard
{
	internal readonly Dictionary<string, long> best = new Dictionary<string, long>();

	public string Id;

	/// <summary>Each player's best score, highest first, ranked from 1.</summary>
	public List<GPScore> GetScoresList(GPBoardTimeSpan span, GPCollectionType collection)
	{
		// span and collection are ignored here and all scores are ranked together. Real Google
		// Play leaderboards keep separate daily, weekly and all-time lists, and social and public
		// ones.
		return best.OrderByDescending(s => s.Value)
			.Select((s, i) => new GPScore { Rank = i + 1, LongScore = s.Value, PlayerId = s.Key }).ToList();
	}

	public GPScore GetScore(int rank, GPBoardTimeSpan span, GPCollectionType collection)
	{
		return GetScoresList(span, collection).Find(s => s.Rank == rank);
	}

	public GPScore GetCurrentPlayerScore(GPBoardTimeSpan span, GPCollectionType collection)
	{
		GooglePlayerTemplate player = GooglePlayManager.Instance.player;
		return player == null ? null : GetScoresList(span, collection).Find(s => s.PlayerId == player.playerId);
	}
}

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
	public static Action ActionPlayerConnected;
	public static Action ActionPlayerDisconnected;
	public static Action<GooglePlayConnectionResult> ActionConnectionResultReceived;

	public static GPConnectionState state { get; private set; }

	static GooglePlayConnection()
	{
		EngineHost.Resetting += () => {
			state = GPConnectionState.STATE_DISCONNECTED;
			ActionPlayerConnected = ActionPlayerDisconnected = null;
			ActionConnectionResultReceived = null;
		};
	}

	public static bool CheckState() { return state == GPConnectionState.STATE_CONNECTED; }

	public void Connect() { Connect(GooglePlayManager.Instance.deviceGoogleAccountList[0]); }

	public void Connect(string accountName)
	{
		GooglePlayManager.Instance.SignIn(accountName);
		// The stub connects at once and always succeeds. Real Google Play sign-in goes through the
		// sign-in service, reports later and can fail.
		state = GPConnectionState.STATE_CONNECTED;
		Debug.Log("[google play] connected as " + accountName);
		if (ActionConnectionResultReceived != null) ActionConnectionResultReceived(new GooglePlayConnectionResult { IsSuccess = true, code = "SUCCESS" });
		if (ActionPlayerConnected != null) ActionPlayerConnected();
	}
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
	public static Action<GP_AchievementResult> ActionAchievementUpdated;
	public static Action<GP_LeaderboardResult> ActionScoreSubmited;
	public static Action<GooglePlayGiftRequestResult> ActionSendGiftResultReceived;
	public static Action<List<GPGameRequest>> ActionPendingGameRequestsDetected;
	public static Action<string> ActionOAuthTokenLoaded;
	public static Action<List<string>> ActionAvailableDeviceAccountsLoaded;
	public static Action<GooglePlayResult> ActionAchievementsLoaded;
	public static Action<GooglePlayResult> ActionScoresListLoaded;

	private readonly Dictionary<string, GPLeaderBoard> boards = new Dictionary<string, GPLeaderBoard>();

	public GooglePlayerTemplate player;
	public string currentAccount;
	public string loadedAuthToken;

	/// <summary>The device's one account, named after this machine's user.</summary>
	public List<string> deviceGoogleAccountList = new List<string> { Environment.UserName + "@device" };

	/// <summary>The ids unlocked so far.</summary>
	public List<string> Achievements = new List<string>();

	static GooglePlayManager()
	{
		EngineHost.Resetting += () => {
			ActionAchievementUpdated = null;
			ActionScoreSubmited = null;
			ActionSendGiftResultReceived = null;
			ActionPendingGameRequestsDetected = null;
			ActionOAuthTokenLoaded = null;
			ActionAvailableDeviceAccountsLoaded = null;
			ActionAchievementsLoaded = null;
			ActionScoresListLoaded = null;
		};
	}

	internal void SignIn(string account)
	{
		currentAccount = account;
		player = new GooglePlayerTemplate { playerId = account, name = account.Split('@')[0] };
	}

	public void RetrieveDeviceGoogleAccounts()
	{
		if (ActionAvailableDeviceAccountsLoaded != null) ActionAvailableDeviceAccountsLoaded(deviceGoogleAccountList);
	}

	public void LoadToken()
	{
		loadedAuthToken = Guid.NewGuid().ToString("N");
		if (ActionOAuthTokenLoaded != null) ActionOAuthTokenLoaded(loadedAuthToken);
	}

	public void ShowLeaderBoardsUI() { Debug.Log("[google play] all leaderboards"); }

	public void ShowLeaderBoardById(string leaderboardId)
	{
		Debug.Log("[google play] leaderboard " + leaderboardId + ": " + string.Join(", ", GetLeaderBoard(leaderboardId)?.GetScoresList(GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL).Select(s => s.Rank + ". " + s.PlayerId + " " + s.LongScore) ?? new string[0]));
	}

	public void ShowAchievementsUI() { Debug.Log("[google play] achievements: " + string.Join(", ", Achievements)); }

	public void ShowRequestsAccepDialog() { Debug.Log("[google play] game requests"); }

	public void LoadAchievements()
	{
		if (ActionAchievementsLoaded != null) ActionAchievementsLoaded(new GooglePlayResult { isSuccess = GooglePlayConnection.CheckState(), message = "achievements" });
	}

	public void UnlockAchievement(string achievementName) { UnlockAchievementById(achievementName); }

	public void UnlockAchievementById(string achievementId)
	{
		if (!Achievements.Contains(achievementId)) Achievements.Add(achievementId);
		if (ActionAchievementUpdated != null) ActionAchievementUpdated(new GP_AchievementResult { isSuccess = true, achievementId = achievementId, message = "UNLOCKED" });
	}

	/// <summary>Keeps the signed-in player's best score on the board; without a player it fails.</summary>
	public void SubmitScoreById(string leaderboardId, long score)
	{
		GP_LeaderboardResult result = new GP_LeaderboardResult { message = "not signed in" };
		if (player != null && GooglePlayConnection.CheckState())
		{
			GPLeaderBoard board = Board(leaderboardId);
			long old;
			board.best[player.playerId] = board.best.TryGetValue(player.playerId, out old) ? Math.Max(old, score) : score;
			result = new GP_LeaderboardResult { isSuccess = true, message = "SUBMITTED", Leaderboard = board };
		}
		if (ActionScoreSubmited != null) ActionScoreSubmited(result);
	}

	/// <summary>The scores arrive a frame later, as from the game server.</summary>
	public void LoadPlayerCenteredScores(string leaderboardId, GPBoardTimeSpan span, GPCollectionType collection, int maxResults)
	{
		Board(leaderboardId);
		// maxResults, span and collection are ignored. Only a success flag is raised, with no
		// scores fetched from a server.
		Invoke("ScoresLoaded", 0.1f);
	}

	void ScoresLoaded()
	{
		if (ActionScoresListLoaded != null) ActionScoresListLoaded(new GooglePlayResult { isSuccess = true });
	}

	private GPLeaderBoard Board(string leaderboardId)
	{
		if (!boards.ContainsKey(leaderboardId)) boards[leaderboardId] = new GPLeaderBoard { Id = leaderboardId };
		return boards[leaderboardId];
	}

	/// <summary>A board whose scores were loaded or submitted, else null.</summary>
	public GPLeaderBoard GetLeaderBoard(string leaderboardId)
	{
		GPLeaderBoard board;
		return boards.TryGetValue(leaderboardId, out board) ? board : null;
	}

	public GooglePlayerTemplate GetPlayerById(string playerId)
	{
		return player != null && player.playerId == playerId ? player : null;
	}
}

/// <summary>One line of an on-screen leaderboard.</summary>
public class CustomLeaderboardFiledsHolder
{
	public Text rank;
	public Text score;
	public Text playerId;
	public Text playerName;
	public GameObject avatar;

	public void Disable()
	{
		rank.text = score.text = playerId.text = playerName.text = "";
		avatar.GetComponent<Renderer>().enabled = false;
	}
}
