/*
 * Connects the game to Google Play Games services and routes its achievements, leaderboards, gift
 * requests and device-account prompts through one scene object. InitGooglePlayServiceManager must
 * run first: it subscribes the handlers below to GooglePlayConnection and GooglePlayManager
 * events, starts billing, and connects. OnDestroy removes those subscriptions. For leaderboards, a
 * type string ("purchase_of_cash", "world_board", "currency_board", the last resolved through the
 * user's currency) is mapped to one of the id fields. LoadScore then leaves the chosen id in
 * currentLBToDisplay and the UI request in showUIOnLoad, which ActionScoreRequestReceived reads
 * when the scores arrive. _GP_IsLoggedIn follows the connect and disconnect events.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Derives from a generic singleton base typed on itself, and also keeps its own static
/// refInstance, which Awake sets.
/// </summary>
public class GooglePlayServiceManager : SA_Singleton<GooglePlayServiceManager>
{
    //
    // Inspector Varibles
    //
    private bool _isInited;	
    /// <summary>
    /// Public so other code can read it; OnPlayerConnected sets it true and OnPlayerDisconnected
    /// sets it false.
    /// </summary>
    public bool _GP_IsLoggedIn = false;
    /// <summary>
    /// Rows that UpdateScoresDisplay fills with consecutive ranks; the array length sets how many
    /// ranks can show at once.
    /// </summary>
    public CustomLeaderboardFiledsHolder[] lines;
    /// <summary>
    /// Leaderboard ids used by FetchBoard, LoadScore and SubmitScore; as public fields Unity
    /// serializes them, so values set on the scene object replace these initializers.
    /// </summary>
    public string VIP_LEADERBOARD_ID = "YOUR_VIP_LEADERBOARD_ID";
    public string WORLD_COIN_LEADERBOARD_ID = "YOUR_WORLD_COIN_LEADERBOARD_ID";
    public string DOLLAR_LEADERBOARD_ID = "YOUR_DOLLAR_LEADERBOARD_ID";
    public string POUND_LEADERBOARD_ID = "YOUR_POUND_LEADERBOARD_ID";
    public string EURO_LEADERBOARD_ID = "YOUR_EURO_LEADERBOARD_ID";
    public string JPY_LEADERBOARD_ID = "YOUR_JPY_LEADERBOARD_ID";
    
    
    //
    // Private Varibles
    //
    private  GPLeaderBoard loadedLeaderBoard;
    /// <summary>
    /// Time span and collection passed to every player-centered load and score lookup;
    /// displayCollection is never assigned here, so it keeps the enum's default (zero) value.
    /// </summary>
    private GPBoardTimeSpan displayTime = GPBoardTimeSpan.ALL_TIME;
    private GPCollectionType displayCollection;
    /// <summary>
    /// Avatar texture for rows whose player has no icon or is not known locally.
    /// </summary>
    private Texture defaulttexture;
    /// <summary>
    /// Id of the board most recently requested by LoadScore; the score-loaded callbacks read it,
    /// and empty means no board was chosen.
    /// </summary>
    private string currentLBToDisplay = string.Empty;
    /// <summary>
    /// Set by LoadScore and read when scores arrive, so only the latest LoadScore call decides
    /// whether the board UI opens.
    /// </summary>
    private bool showUIOnLoad;
    

    // #################################
    // MonoBehaviour Functions
    // #################################
    private static GooglePlayServiceManager refInstance = null; 

    /// <summary>
    /// Only the first instance to wake is stored; later instances leave refInstance unchanged.
    /// </summary>
    void Awake ()
    {
        if (refInstance == null)
        {
            refInstance = this;
        }
    }
    /// <summary>
    /// Subscribes to the connection and manager events, starts billing, then connects. If already
    /// connected it marks the player logged in now; a later connection marks it through
    /// OnPlayerConnected.
    /// </summary>
    public void InitGooglePlayServiceManager()
    {
        Debug.Log("GooglePlayServiceManager.InitGooglePlayServiceManager() start!");
        //subscribe for connection events
        GooglePlayConnection.ActionPlayerConnected += OnPlayerConnected;
        GooglePlayConnection.ActionPlayerDisconnected += OnPlayerDisconnected;
        GooglePlayConnection.ActionConnectionResultReceived  += ActionConnectionResultReceived;
        
        GooglePlayManager.ActionAchievementUpdated += OnAchievementUpdated;
        GooglePlayManager.ActionScoreSubmited += OnScoreSubmited;
        GooglePlayManager.ActionSendGiftResultReceived += OnGiftResult;
        GooglePlayManager.ActionPendingGameRequestsDetected += OnPendingGiftsDetected;
        
   	    GooglePlayManager.ActionOAuthTokenLoaded += ActionOAuthTokenLoaded;
        
        //Android Account Selection Dialog
      	GooglePlayManager.ActionAvailableDeviceAccountsLoaded += ActionAvailableDeviceAccountsLoaded;
        
		GooglePlayManager.ActionAchievementsLoaded += OnAchievmnetsLoadedInfoListner;
        GooglePlayManager.ActionScoresListLoaded += ActionScoreRequestReceived;

      
		// Billing is started before the connection attempt, whether or not the player is already
		// connected.
		GameBillingManager.init ();        
		
        //checking if user connected
	    if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) {
            OnPlayerConnected(); 
	    } else {
            //If we are not connectod yet, we will call to connect
            Invoke("Connect", 5f);
        }	
        
        Debug.Log("GooglePlayServiceManager.InitGooglePlayServiceManager() end!");	
    }
    
    /// <summary>
    /// The IsDestroyed checks skip managers already torn down, so unsubscribing during scene or
    /// application shutdown does not touch destroyed singletons.
    /// </summary>
    void OnDestroy() {
        if(!GooglePlayConnection.IsDestroyed) {
            GooglePlayConnection.ActionPlayerConnected -= OnPlayerConnected;
            GooglePlayConnection.ActionPlayerDisconnected -= OnPlayerDisconnected;    
            GooglePlayConnection.ActionConnectionResultReceived  -= ActionConnectionResultReceived;
        }
        
        if(!GooglePlayManager.IsDestroyed) {
                GooglePlayManager.ActionAchievementUpdated -= OnAchievementUpdated;
                GooglePlayManager.ActionScoreSubmited -= OnScoreSubmited;
                GooglePlayManager.ActionSendGiftResultReceived -= OnGiftResult;
                GooglePlayManager.ActionPendingGameRequestsDetected -= OnPendingGiftsDetected;
                GooglePlayManager.ActionAvailableDeviceAccountsLoaded -= ActionAvailableDeviceAccountsLoaded;
                GooglePlayManager.ActionOAuthTokenLoaded -= ActionOAuthTokenLoaded;
                GooglePlayManager.ActionAchievementsLoaded -= OnAchievmnetsLoadedInfoListner;
                GooglePlayManager.ActionScoresListLoaded -= ActionScoreRequestReceived;
        }
        
        
    }

    /// <summary>
    /// Target of the delayed Invoke("Connect", 5f) in InitGooglePlayServiceManager, which finds the
    /// method by name.
    /// </summary>
    public void Connect() {
		GooglePlayConnection.Instance.Connect();
    }

    // #################################
    // Implementations
    // #################################

    private void GetAccs()
    {
        GooglePlayManager.Instance.RetrieveDeviceGoogleAccounts();
    }

    private void RetrieveToken()
    {
        GooglePlayManager.Instance.LoadToken();
    }
    private void showLeaderBoardsUI()
    {
        GooglePlayManager.Instance.ShowLeaderBoardsUI();
    }
    private void showAchievementsUI() {
        GooglePlayManager.instance.ShowAchievementsUI();
    }
    /// <summary>
    /// The one-shot OnAchievementsLoaded handler is subscribed before the load request so the
    /// result is not missed. The achievements UI is opened at once, without waiting for that
    /// result.
    /// </summary>
    public void loadAchievements() {
        Debug.Log("loadAchievements()start");
        GooglePlayManager.ActionAchievementsLoaded += OnAchievementsLoaded;
        GooglePlayManager.Instance.LoadAchievements ();
        showAchievementsUI();
    }
     public void reportAchievement(string strAchieve) 
    {
        Debug.Log("reportAchievement() : " + strAchieve);
        GooglePlayManager.Instance.UnlockAchievement(strAchieve);
    }
    void OnAchievementsLoaded(GooglePlayResult result) {
        // Unsubscribes itself so each loadAchievements call handles one result.
        GooglePlayManager.ActionAchievementsLoaded -= OnAchievementsLoaded;
        if(result.isSuccess) {
            Debug.Log("Total Achievement: " + GooglePlayManager.Instance.Achievements.Count);
        } else {
            AN_PoupsProxy.showMessage("Achievements Loaded error: ",  result.message, AndroidDialogTheme.ThemeDeviceDefaultDark);
        }
        
    }
    
    void OnAchievementUpdated(GP_AchievementResult result) {
        Debug.Log("Achievment Updated: Id: " + result.achievementId + "\n status: " + result.message);
    }

    private void OnAchievmnetsLoadedInfoListner(GooglePlayResult res) {
    }
     /// <summary>
     /// Returns the board id for a type without loading anything. For example, "currency_board"
     /// with currency "CAD" gives DOLLAR_LEADERBOARD_ID, while currency "CHF" or an unknown type
     /// gives an empty string. Matching is exact and case-sensitive.
     /// </summary>
     public string FetchBoard(string sType) {
        if (sType == "purchase_of_cash")  {
            return VIP_LEADERBOARD_ID;
        }
        if (sType == "world_board") {
            return WORLD_COIN_LEADERBOARD_ID;
        }
        if (sType == "currency_board")  {
            // NZD, AUD, CAD and USD all share the dollar board; other currencies fall through to
            // the empty result.
            switch (LocalizationInitialise.Instance.userCurrency) {
                case "NZD":
                case "AUD":
                case "CAD":
                case "USD":
                    return DOLLAR_LEADERBOARD_ID;
                case "EUR":
                    return EURO_LEADERBOARD_ID; 
                case "GBP":
                    return POUND_LEADERBOARD_ID; 
                case "JPY":
                    return JPY_LEADERBOARD_ID;
            }
        }
        return string.Empty;
    }
    /// <summary>
    ///  Load scores of the specified type and optionally shows UI if showUI set to true.
    /// Types: purchase_of_cash, world_board, currency_board
    /// </summary>
    public void LoadScore(string sType, bool showUI = false) {
        // Cleared first, so an unknown type or currency leaves it empty and triggers the
        // all-leaderboards branch below.
        currentLBToDisplay = string.Empty;
        showUIOnLoad = showUI;
        Debug.Log("GPM:LoadScore() with leaderboard type = " + sType);
        
        if (sType == "purchase_of_cash") {
			// Each branch passes 10 as the score count and records the id, so
			// ActionScoreRequestReceived looks up the same board.
			GooglePlayManager.Instance.LoadPlayerCenteredScores(VIP_LEADERBOARD_ID,displayTime, displayCollection, 10);
            currentLBToDisplay = VIP_LEADERBOARD_ID;
            
        } 
		if (sType == "world_board") {
			GooglePlayManager.Instance.LoadPlayerCenteredScores(WORLD_COIN_LEADERBOARD_ID, displayTime, displayCollection, 10);
			currentLBToDisplay = WORLD_COIN_LEADERBOARD_ID;
		} 
		if (sType == "currency_board")  {
            switch (LocalizationInitialise.Instance.userCurrency) {
                case "NZD":
                case "AUD":
                case "CAD":
                case "USD":
					GooglePlayManager.Instance.LoadPlayerCenteredScores(DOLLAR_LEADERBOARD_ID,displayTime, displayCollection, 10);
					currentLBToDisplay = DOLLAR_LEADERBOARD_ID;
                    break;
                case "EUR":
					GooglePlayManager.Instance.LoadPlayerCenteredScores(EURO_LEADERBOARD_ID,displayTime, displayCollection, 10);
					currentLBToDisplay = EURO_LEADERBOARD_ID;
                    break;
                case "GBP":
					GooglePlayManager.Instance.LoadPlayerCenteredScores(POUND_LEADERBOARD_ID,displayTime, displayCollection, 10);
					currentLBToDisplay = POUND_LEADERBOARD_ID;
                    break;
                case "JPY":
					GooglePlayManager.Instance.LoadPlayerCenteredScores(JPY_LEADERBOARD_ID,displayTime, displayCollection, 10);
					currentLBToDisplay = JPY_LEADERBOARD_ID;
                    break;
            }
        }
        
        // A requested board opens once its scores have loaded; with no board to load, the UI opens
        // right away on the list of all leaderboards.
        if (showUI && currentLBToDisplay == string.Empty) {
            // currentLBToDisplay is empty here, so OpenLeaderboardUI shows the list of all
            // leaderboards.
            OpenLeaderboardUI(currentLBToDisplay);
        }
        Debug.Log("GooglePlayManager.Instance.LoadPlayerCenteredScores (" + currentLBToDisplay + ", all, all,10) called from GooglePlayServiceManager:LoadScore()");
    }
    /// <summary>
    /// An empty id opens the list of all leaderboards; any other id opens that single board.
    /// </summary>
    public void OpenLeaderboardUI(string sID) {
        if(sID == string.Empty) {
            GooglePlayManager.Instance.ShowLeaderBoardsUI();
        } else {
            GooglePlayManager.Instance.ShowLeaderBoardById(sID);
        }
    }
    /// <summary>
    /// Uses the same type and currency mapping as LoadScore. An unknown type or an unmapped
    /// currency submits nothing and reports no error; the outcome arrives through OnScoreSubmited.
    /// </summary>
    public void SubmitScore(string sType, long roundscore, bool showScoresAfterUpdate)  {
			if (sType == "purchase_of_cash") {
				GooglePlayManager.Instance.SubmitScoreById(VIP_LEADERBOARD_ID, roundscore);
			} 
			if (sType == "world_board") {
				GooglePlayManager.Instance.SubmitScoreById(WORLD_COIN_LEADERBOARD_ID, roundscore);
			} 
			if (sType == "currency_board") {
				switch (LocalizationInitialise.Instance.userCurrency) {
				case "NZD":
				case "AUD":
				case "CAD":
				case "USD":
					GooglePlayManager.Instance.SubmitScoreById(DOLLAR_LEADERBOARD_ID, roundscore);
					break;
				case "EUR":
					GooglePlayManager.Instance.SubmitScoreById(EURO_LEADERBOARD_ID, roundscore);
					break;
				case "GBP":
					GooglePlayManager.Instance.SubmitScoreById(POUND_LEADERBOARD_ID, roundscore);
					break;
				case "JPY":
					GooglePlayManager.Instance.SubmitScoreById(JPY_LEADERBOARD_ID, roundscore);
					break;
				}
		}
    }   

    /// <summary>
    /// Fills the rows from loadedLeaderBoard, starting up to five ranks above the player so the
    /// player appears in the window.
    /// </summary>
    void UpdateScoresDisplay() {
        Debug.Log("UpdateScoresDisplay() start");
        if(loadedLeaderBoard != null) {
            
            int startRank = 1;
            
            GPScore playerScore =  loadedLeaderBoard.GetCurrentPlayerScore(displayTime, displayCollection);
            if(playerScore == null) {
                Debug.Log("Player has no ranking");
                startRank = 1;
            } else {
                Debug.Log("Player has a ranking");
                // For rank 12, Clamp(7, 1, 12) gives 7; for rank 3, Clamp(-2, 1, 3) gives 1.
                startRank = Mathf.Clamp(playerScore.Rank - 5, 1, playerScore.Rank);
                
                // Moves forward past ranks that have no loaded score, so the first row shows a
                // score that was actually fetched.
                while (loadedLeaderBoard.GetScore(startRank, displayTime, displayCollection) == null) {
                    startRank++;
                }
            }
            
            Debug.Log("Start Display at rank: " + startRank);
            
            int i = startRank;
            // Rows take ranks startRank, startRank+1 and so on; with five rows starting at 7 they
            // show ranks 7 to 11, and any row whose rank has no score stays disabled.
            foreach(CustomLeaderboardFiledsHolder line in lines) {
                
                // Each row is cleared before it is filled, so data from an earlier board does not
                // linger.
                line.Disable();
                GPScore score =  loadedLeaderBoard.GetScore(i, displayTime, displayCollection);
                if(score != null) {
                    
                    line.rank.text = i.ToString();
                    line.score.text = score.LongScore.ToString();
                    line.playerId.text = score.PlayerId;
                    Debug.Log("GooglePlayerTemplate player =");
                    // The player may not be known locally; in that case the name shows "--" with
                    // the default avatar.
                    GooglePlayerTemplate player =  GooglePlayManager.Instance.GetPlayerById(score.PlayerId);
                    if(player != null) {
                        line.playerName.text =  player.name;
                        if(player.hasIconImage) {
                           line.avatar.GetComponent<Renderer>().material.mainTexture = player.icon;
                        } else {
                          line.avatar.GetComponent<Renderer>().material.mainTexture = defaulttexture;
                        }
                    } else {
                        line.playerName.text = "--";
                        line.avatar.GetComponent<Renderer>().material.mainTexture = defaulttexture; 
                    }
                    
                    line.avatar.GetComponent<Renderer>().enabled = true;
                    
                } else {
                    line.Disable();
                }
                
                i++;
                
            }

        } else {
            // With no board loaded, every row is cleared.
            foreach(CustomLeaderboardFiledsHolder line in lines) {
                line.Disable();
            }
            Debug.Log("UpdateScoresDisplay() loadedleaderboard was null");
        }
    }

    //--------------------------------------
    //  EVENTS
    //--------------------------------------

    public void OnPlayerDisconnected() {	
        _GP_IsLoggedIn = false;
    }

    public void OnPlayerConnected() {
        Debug.Log(">>>>>>>>>>>>>>>>>>>>Player Connected! GooglePlayServiceManager.OnPlayerConnected()<<<<<<<<<<<<<<<<<<<<<<");
        Debug.Log( GooglePlayManager.Instance.player.name + "(" + GooglePlayManager.Instance.currentAccount + ")" );
        _GP_IsLoggedIn = true;
    }

    /// <summary>
    /// Only logs the outcome; the logged-in flag changes through the connect and disconnect
    /// handlers instead.
    /// </summary>
    private static void ActionConnectionResultReceived (GooglePlayConnectionResult result) {
        if(result.IsSuccess) {
            Debug.Log("GooglePlayServiceManager.ActionConnectionResultReceived() Connected!");
        } else {
            Debug.Log("GooglePlayServiceManager.ActionConnectionResultReceived() Connection failed with code: "  + result.code);
        }
    }
    
    //--------------------------------------
    // OAUTH
    //--------------------------------------
    private static void ActionOAuthTokenLoaded(string token) {
        // Shows the token stored on GooglePlayManager rather than the token argument.
        AN_PoupsProxy.showMessage("Token Loaded", GooglePlayManager.Instance.loadedAuthToken, AndroidDialogTheme.ThemeDeviceDefaultDark );
    }
    
    //--------------------------------------
    // LEADBOARD
    //--------------------------------------

    private void ActionScoreRequestReceived(GooglePlayResult obj) {
        Debug.Log("ActionScoreRequestReceived() Scores load finished");
        // Looks up the board that LoadScore chose. If none is found, it returns before the
        // showUIOnLoad check, so a requested UI does not open.
        loadedLeaderBoard  = GooglePlayManager.instance.GetLeaderBoard(currentLBToDisplay);
        if(loadedLeaderBoard  == null) {
            Debug.Log("No Leaderboard found");
            return;
        }
        
        // Logs the all-time global list, whatever displayTime and displayCollection are set to.
        List<GPScore> ss = loadedLeaderBoard.GetScoresList(GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL);  
		foreach(GPScore s in ss) {
            Debug.Log("OnScorActionScoreRequestReceived  " + s.Rank + " " + s.PlayerId + " " + s.LongScore);
        }
        
        GPScore pscore = loadedLeaderBoard.GetCurrentPlayerScore(displayTime, displayCollection);
        Debug.Log("Calling OpenLeaderBoadUI from ActionScoreRequestReceived()"); 
            // Opens the board only when the latest LoadScore asked for the UI.
            if (showUIOnLoad) {
                OpenLeaderboardUI(currentLBToDisplay);
            }
    }
    private void OnScoreSubmited(GP_LeaderboardResult result) {
        if(result.isSuccess) {
            // On success, logs the player's all-time global score from the board returned with the
            // result.
            Debug.Log("Score Submited:  " + result.message + " LeaderboardId: " + result.Leaderboard.Id + " LongScore: " + result.Leaderboard.GetCurrentPlayerScore(GPBoardTimeSpan.ALL_TIME,GPCollectionType.GLOBAL).LongScore);
           
        } else {
            Debug.Log("Score Submit Fail:  " + result.message);
            
        }
    }
    /// <summary>
    /// Refreshes the rows after the same board lookup that ActionScoreRequestReceived uses.
    /// </summary>
    void OnScoreUpdated(GooglePlayResult res) {
        loadedLeaderBoard  = GooglePlayManager.instance.GetLeaderBoard(currentLBToDisplay);
        if(loadedLeaderBoard  == null) {
            Debug.Log("No Leaderboard found");
            return;
        }
        List<GPScore> ss = loadedLeaderBoard.GetScoresList(GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL);
        foreach(GPScore s in ss) {
            Debug.Log("OnScoreUpdated " + s.Rank + " " + s.PlayerId + " " + s.LongScore);
        }
        
        UpdateScoresDisplay();

    }
    /**
	 * Called when gift send result receiced.
	 */
	void OnGiftResult(GooglePlayGiftRequestResult result)  {
	// Reports only the result code of the gift send.
	AN_PoupsProxy.showMessage("Gfit Send Complete", "Gift Send Result: " + result.code , AndroidDialogTheme.ThemeDeviceDefaultDark );
	}
	
    
	/**
	 * Called when pending user requests detected from service
	 */
	void OnPendingGiftsDetected(List<GPGameRequest> gifts) {
        
        
		// The gifts list is not read; the dialog only asks whether to open the requests screen.
		AndroidDialog dialog = AndroidDialog.Create("Pending Gifts Detected", "You got few gifts from your friends, do you whant to take a look?");
		dialog.ActionComplete += OnPromtGiftDialogClose;
	}

    /**
	 * Called when user responsed to pending gift dialog we ofer him to take a look
	 */
	
	void OnPromtGiftDialogClose(AndroidDialogResult res)  {
		
        // Only YES acts; any other answer closes the prompt with no further action.
        switch(res) {
		case AndroidDialogResult.YES:
             GooglePlayManager.instance.ShowRequestsAccepDialog();
			break;
		}
	}
    
    /**
	 * Called when device account list updated 
	 */

    void ActionAvailableDeviceAccountsLoaded(List<string> accounts) {
        
        string message = "Device contains following google accounts:\n";
		
		// Builds the message from the manager's account list rather than the accounts argument.
		foreach(string acc in GooglePlayManager.instance.deviceGoogleAccountList) {
			message += acc + "\n";
		}
        
		// SignDialogComplete handles the answer; only YES leads to a sign-in.
		AndroidDialog dialog = AndroidDialog.Create("Accounts Loaded", message, "Sign With Fitst one", "Do Nothing");
        dialog.ActionComplete += SignDialogComplete;
        
    }

    void SignDialogComplete(AndroidDialogResult res) {
        switch(res) {
			case AndroidDialogResult.YES:
			// Signs in with the first listed account, if the device has one.
			if (GooglePlayManager.instance.deviceGoogleAccountList.Count > 0)
				GooglePlayConnection.Instance.Connect(GooglePlayManager.instance.deviceGoogleAccountList[0]);
			break;
		}
    }
    
}
