/*
 * Runs the coin-pusher game's menus, money and session flow from a single MonoBehaviour that other
 * scripts reach through its singleton. The cash balance is loaded in Awake, and the rest of the
 * player data is loaded or first written in Start; every change goes back through ES2.Save under
 * PlayerFile plus a "?tag=" key. The two sliders pick a machine type and a coin value, which
 * together give the scene name, the background image and the price of one coin. NewGame loads that
 * scene additively, and InGameQuitButton records bests, submits scores, unlocks achievements and
 * destroys the scene again. Bonus and chest panels share the splashScreen slot, and HideBonusPanel
 * clears it later through Invoke.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using System.Xml.Serialization;
using UnityEngine.UI;
using SmartLocalization;
using UnityEngine.Advertisements;

public class GameManager : CAB_Singleton<GameManager>
{
	public GameObject mainCam;
	public bool locUserDataLoaded;
	public bool IsUserInfoLoaded;
	public bool hasRecievedDailyCoinBonusToday;
	public bool InGame;

	public GameObject GameCanvas;
	public GameObject MenuBackground;
	public GameObject MainMenuPanel;

	public GameObject BonusPanelContainer;
	public GameObject DailyPlayBonusPanel;
	public GameObject VideoAdBonusPanelComplete;
	public GameObject VideoAdBonusPanelSkipped;
	public GameObject CashSplashPanel;
	public GameObject BonusDropPanel;
	public GameObject BonusChestOpenPanel;
	public GameObject CoinChestOpenPanel;

	public GameObject SlotPanel;
	public GameObject InGameMenuPanel;
	public GameObject BlockingPanel;
	public GameObject PurchasePanel;

	public GameObject PlayButton; //used to enable/disable

	public Text CoinBalDisplayText;
	public Text CashBalDisplayText;
	public Text TextMachineName;
	public Text TextMachinePrice;

	public Text PurchaseAmount1000Text;
	public Text PurchaseAmount2000Text;
	public Text PurchaseAmount5000Text;
	public Text PurchaseAmount10000Text;
	public Text PurchaseAmountOldPriceText;

	public GameObject LoadingText;

	public GameObject FocusSlotButton;
	public GameObject FocusInGameMenuButton;
	public GameObject FocusPurchasePanelButton;
	public GameObject FocusCollectionPanelButton;
	public GameObject FocusMainMenuButton;


	/// <summary>
	/// Base key for every saved value; each read or write appends "?tag=" and a short tag to it,
	/// for example "rcd3data?tag=cb" for the cash balance.
	/// </summary>
	public string PlayerFile = "rcd3data";

	/// <summary>
	/// Balance in currency units, not coins. Coin counts are found by dividing it by
	/// machinePriceSelected.
	/// </summary>
	private decimal playerCashBalance;
	/// <summary>
	/// Price of one coin on the selected machine. It divides the balance in DisplayNewCoinBalance
	/// and CheckHasEnoughCredits, so it starts at 0.01 and every branch of MachinePriceSlider that
	/// sets it uses a positive value.
	/// </summary>
	private decimal machinePriceSelected = 0.01M;
	private float playerLevel;
	private decimal playerTotalWins;
	public decimal gameTotalWinnings;
	public decimal alltimeExpenditure;
	public long collectedCoinsThisGame;
	/// <summary>
	/// Joined with SelectedMachineValueSuffix, this gives the scene name, the background resource
	/// name and the per-machine best-score keys, for example "BuildingSite0.01".
	/// </summary>
	public string SelectedMachineName = "BuildingSite";
	public string SelectedMachineValueSuffix = "0.01";

	public string[] saMachineNames;

	public Slider machineAmountSlider;
	public Slider machineTypeSlider;
	public Slider camerazoomslider;
	public RawImage machineTypeImage;

	/// <summary>
	/// The 24-hour daily-bonus window is measured from this time. It is only moved forward on first
	/// run and when the bonus is paid.
	/// </summary>
	private System.DateTime dateLastPlayed;
	public AudioSource CollectorAudioSource;
	/// <summary>
	/// The bonus panel now on screen, or null when none is showing. FlashBonusTypePanel, the chest
	/// handlers and HideBonusPanel all read or write it.
	/// </summary>
	private GameObject splashScreen;

	public GameObject Spawnpoint;
	public GameObject CashParticleEffect;
	public AudioSource au;

	public static GameManager refInstance = null;
	private GameObject MessageManager;
	public string appleId = "";
	public string apdroidAppUrl = "market://details?id=com.BranoRix.RealCashDozr";
	bool hasRatedGame = false;
	/// <summary>
	/// Count of rewarded ads started since the last daily reset. PlayAdDialogPopup refuses more
	/// once it passes 4.
	/// </summary>
	int TodaysAdCounter = 0;
	/// <summary>
	/// Stops CheckHasEnoughCredits, which runs every frame, from opening a new out-of-coins message
	/// each frame. It clears once the balance covers a coin again.
	/// </summary>
	bool noMoneyDiagShowing = false;
	/// <summary>
	/// Never reset in this class, so the drop-type cases of FlashBonusTypePanel can show their
	/// panel at most five times per instance.
	/// </summary>
	private int totalBonusDropPanelsShown = 0;
	/// <summary>
	/// Set by the PurchaseXCoinsDialogPopup methods and read later by OnPurchaseCoinsDialogClose,
	/// because the dialog result arrives after the popup method has returned.
	/// </summary>
	private int buyAmount = 0;
	/// <summary>
	/// Zoom step before the latest slider change. It starts at 0 and decides whether a clip plays
	/// forward or backward.
	/// </summary>
	private int oldSliderval;

	void Awake ()
	{
		// Only the first instance is stored, so a later GameManager leaves refInstance pointing at
		// the earlier one.
		if (refInstance == null) {
			refInstance = this;
		}

		// Only the balance is read this early, so GetCashBalance gives the saved value before any
		// Start runs. A first run starts at 0 and gets the welcome bonus in Start.
		if(ES2.Exists(PlayerFile))
		{
			playerCashBalance = ES2.Load<decimal>(PlayerFile + "?tag=cb");
			Debug.Log("Awake() PlayerCashBalance = " + playerCashBalance.ToString("c") + " loaded from save file");
		}
		else
		{
			playerCashBalance = 0;
		}

		

		GooglePlayServiceManager.Instance.InitGooglePlayServiceManager(); 
	}
		
	void OnLevelWasLoaded(int level) {
		Debug.Log("OnLevelWasLoaded(): called with level :"+level);
		// Removes every object named "collide(Clone)" when level 1 loads. DestroyImmediate is
		// required because Destroy is deferred to the end of the frame, so Find would keep
		// returning the same object and the loop would never end.
		if(level == 1){
			GameObject gone = GameObject.Find("collide(Clone)");
			if(gone == null){
				Debug.Log("OnLevelWasLoaded() : Whoops no colliders were found");
			}
			while(gone != null){
				Debug.Log("OnLevelWasLoaded() : Destroying 1 collider");
				DestroyImmediate(gone);
				gone = GameObject.Find("collide(Clone)");

			}
		}

	}

	// Use this for initialization
	void Start ()
	{
		// The text references are looked up by object name, so renaming those objects in the scene
		// breaks these lines.
		mainCam = GameObject.Find("Main Camera");

		CoinBalDisplayText = GameObject.Find("CoinBalanceText").GetComponent<Text>();
		CashBalDisplayText = GameObject.Find("CashBalanceText").GetComponent<Text>();
		TextMachineName = GameObject.Find("TextMachineName").GetComponent<Text>();
		TextMachinePrice = GameObject.Find("SlotPriceText").GetComponent<Text>();
		au.Play();

		// A missing save file marks a first run. It pays the 0.60 welcome bonus, runs
		// MachinePriceSlider so the price and label match the slider, then writes every tag so the
		// unguarded loads in LoadLocalUserData find them on later runs.
		if(!ES2.Exists(PlayerFile))
		{
			playerLevel = 0.0f;
			dateLastPlayed = System.DateTime.Now;
			UpdateCashBalance(0.60M, "Welcome_bonus_cash");
			MachinePriceSlider();
			SaveLocalUserData();
		}
		else
		{
			LoadLocalUserData();
		}

		LoadingText.SetActive(false);

		if (!hasRatedGame)
		{
			// Schedules the rate prompt 400 seconds after start, unless a saved "rated" flag says
			// the player already rated.
			Invoke("RateGame", 400);
		}

		
	}

	void LateUpdate()
	{
		// Checked every frame, so the Play button's enabled state follows any change of balance or
		// coin price without other code having to call it.
		CheckHasEnoughCredits();

	}

	
	
	/// <summary>
	/// Reads lv, datelastplayed, ma, mt and rated without an Exists check, so it depends on
	/// SaveLocalUserData having run at least once, as Start does on first run.
	/// </summary>
	void LoadLocalUserData()
	{
		
		playerLevel = ES2.Load<float>(PlayerFile + "?tag=lv");
		// A zero "NoSound" update only redraws the balance texts using the value loaded in Awake.
		UpdateCashBalance(0, "NoSound");
		string dl = ES2.Load<string>(PlayerFile + "?tag=datelastplayed");
		// The date was saved with the round-trip "o" format, which DateTime.Parse reads back
		// including its time zone offset.
		dateLastPlayed = System.DateTime.Parse(dl);

		// Pays the daily bonus once at least 24 hours have passed. Example: last paid Monday
		// 10:00, then Tuesday 09:59 pays nothing and Tuesday 10:00 pays 0.40 and resets the ad
		// counter to 0.
		if(dateLastPlayed.AddHours(24.0) <= DateTime.Now)
		{
			UpdateCashBalance(0.40M, "Daily_bonus_cash");
			ES2.Save(hasRecievedDailyCoinBonusToday, PlayerFile + "?tag=dcb");
			dateLastPlayed = System.DateTime.Now;
			ES2.Save(dateLastPlayed.ToString("o"), PlayerFile + "?tag=datelastplayed");
			TodaysAdCounter = 0;
			ES2.Save(TodaysAdCounter, PlayerFile + "?tag=adsPlayed");
		}
		else
		{
			if(ES2.Exists(PlayerFile + "?tag=adsPlayed"))
			{
				TodaysAdCounter = ES2.Load<int>(PlayerFile + "?tag=adsPlayed");
			}
			else
			{
				TodaysAdCounter = 0;
				ES2.Save(TodaysAdCounter, PlayerFile + "?tag=adsPlayed");
			}
			hasRecievedDailyCoinBonusToday = ES2.Load<bool>(PlayerFile + "?tag=dcb");
		}

		// The sliders get their saved positions back. These values are the same ones
		// SaveLocalUserData writes under ma and mt.
		machineAmountSlider.value = ES2.Load<float>(PlayerFile + "?tag=ma");
		machineTypeSlider.value = ES2.Load<float>(PlayerFile + "?tag=mt");
		hasRatedGame = ES2.Load<bool>(PlayerFile + "?tag=rated");

	}

	/// <summary>
	/// Writes every persistent tag. The balance tag cb is also written after each balance change,
	/// so this mainly stores level, sliders, dates and flags.
	/// </summary>
	void SaveLocalUserData()
	{
		ES2.Save(playerLevel, PlayerFile + "?tag=lv");
		ES2.Save(playerCashBalance, PlayerFile + "?tag=cb");
		ES2.Save(machineAmountSlider.value, PlayerFile + "?tag=ma");
		ES2.Save(machineTypeSlider.value, PlayerFile + "?tag=mt");
		ES2.Save(dateLastPlayed.ToString("o"), PlayerFile + "?tag=datelastplayed");
		ES2.Save(hasRecievedDailyCoinBonusToday, PlayerFile + "?tag=dcb");
		ES2.Save(hasRatedGame, PlayerFile + "?tag=rated");
		ES2.Save(TodaysAdCounter , PlayerFile + "?tag=adsPlayed");
		

	}

	public void QuitGameButton()
	{

		SaveLocalUserData();
		Application.Quit();
	}

	public void InGameMenuButton()
	{
		SlotPanel.SetActive(false);
		// BlockingPanel is shown while the menu is open and hidden again by InGameResumeButton and
		// InGameQuitButton.
		BlockingPanel.SetActive(true);
		InGameMenuPanel.GetComponent<Animation>().Play("inGameMenuSweepIn");
		EventSystem.current.SetSelectedGameObject(FocusInGameMenuButton);
	}

	public void InGameResumeButton()
	{
		SlotPanel.SetActive(true);
		BlockingPanel.SetActive(false);
		InGameMenuPanel.GetComponent<Animation>().Play("inGameMenuSweepOut");
		EventSystem.current.SetSelectedGameObject(FocusSlotButton);
	}

	public void InGameQuitButton()
	{

		GameObject coinCollector = GameObject.Find("CoinCollector");

		// Bonuses are saved before the collector object is hidden and the scene is unloaded below.
		BonusManager.Instance.SaveBonuses();

		if (coinCollector != null)
		{
			coinCollector.SetActive(false);
		}

		BlockingPanel.SetActive(false);
		InGameMenuPanel.GetComponent<Animation>().Play("inGameMenuSweepOut");
		InGame = false;
		decimal gtw = 0;

		// Best winnings are kept per machine and coin value, under "gtw" plus the scene name, for
		// example "gtwCardDeck0.02". The leaderboard is only sent a score when this game beats
		// that best.
		if (ES2.Exists(PlayerFile + "?tag=gtw" + SelectedMachineName + SelectedMachineValueSuffix))
		{
			gtw = ES2.Load<decimal>(PlayerFile + "?tag=gtw" + SelectedMachineName + SelectedMachineValueSuffix);
		}

		if (gameTotalWinnings > gtw)
		{
			ES2.Save(gameTotalWinnings, PlayerFile + "?tag=gtw" + SelectedMachineName + SelectedMachineValueSuffix);
			// Leaderboard scores are whole numbers, so winnings are scaled by a million before the
			// cast. For example, 0.45 is sent as 450000.
			GooglePlayServiceManager.Instance.SubmitScore("currency_board", (long)(gameTotalWinnings * 1000000), false);
		}

		// Each threshold is strictly greater than, so winnings of exactly 0.40 do not unlock this
		// one. A single high game can unlock all four.
		if (gameTotalWinnings > 0.40M)
		{
			GooglePlayManager.Instance.UnlockAchievementById("<ACHIEVEMENT_ID_BIG_POCKETS>");
		}

		if (gameTotalWinnings > 1.00M)
		{
			GooglePlayManager.Instance.UnlockAchievementById("<ACHIEVEMENT_ID_RICH_AS_A_SHEIKH>");
		}

		if (gameTotalWinnings > 5.00M)
		{
			GooglePlayManager.Instance.UnlockAchievementById("<ACHIEVEMENT_ID_GAMBLING_MAN>");
		}

		if (gameTotalWinnings > 10.00M)
		{
			GooglePlayManager.Instance.UnlockAchievementById("<ACHIEVEMENT_ID_DOZER_HIGH>");
		}


		if (collectedCoinsThisGame > 100)
		{
			GooglePlayManager.Instance.UnlockAchievementById("<ACHIEVEMENT_ID_A_FEW_SPLENDID_COINS>");
		}

		

		long ctw = 0;

		if (ES2.Exists(PlayerFile + "?tag=gtc" + SelectedMachineName + SelectedMachineValueSuffix))
        {
			ctw = ES2.Load<long>(PlayerFile + "?tag=gtc" + SelectedMachineName + SelectedMachineValueSuffix);
        }

		// Unlike the winnings board, world_board is sent a score on every quit: this game's count
		// if it is a new best, otherwise the stored best.
		if (collectedCoinsThisGame > ctw)
        {
			ES2.Save(collectedCoinsThisGame, PlayerFile + "?tag=gtc" + SelectedMachineName + SelectedMachineValueSuffix);
			GooglePlayServiceManager.Instance.SubmitScore("world_board", collectedCoinsThisGame, false);
		}
		else
        {
			GooglePlayServiceManager.Instance.SubmitScore("world_board", ctw, false);
		}
		MainMenuPanel.SetActive(true);
		// Redraws the balance with no sound after the game's collections, then destroys the game
		// scene's objects.
		UpdateCashBalance(0M, "NoSound");
		UnloadGameScene();
		EventSystem.current.SetSelectedGameObject(FocusMainMenuButton);
	}
	public void NewGame()
	{
		// The activity indicator started here is stopped at the end of LoadScene once the scene is
		// in place.
		Handheld.StartActivityIndicator();
		InGame = true;
		MenuBackground.GetComponent<RawImage>().CrossFadeAlpha(0.0f, 0.00f, true);
		// Per-game totals are reset before the scene loads. InGameQuitButton reads them to decide
		// records and achievements.
		gameTotalWinnings = 0;
		collectedCoinsThisGame = 0;
		SaveLocalUserData();

		// The coroutine is started by name, so renaming LoadScene breaks this call without a
		// compile error.
		StartCoroutine("LoadScene");
		Debug.Log("GameManager NewGame() finished");
	}
	IEnumerator LoadScene()
	{
		MainMenuPanel.SetActive(false);
		LoadingText.SetActive(true);
		// The scene is loaded additively, so this object and the menu stay alive. The name must
		// match a scene built from the machine name and suffix, for example "TripleDecker0.10".
		AsyncOperation async = Application.LoadLevelAdditiveAsync(SelectedMachineName + SelectedMachineValueSuffix);
		yield return async;
		Debug.Log("LoadScene() : Scene has loaded");
		// Spawnpoint only exists once the machine scene has loaded, so it is found here if it was
		// not set already.
		if(Spawnpoint == null)
		{
			Spawnpoint = GameObject.Find("Spawnpoint");
		}
		LoadingText.SetActive(false);
		Debug.Log("Transform cam pos NewGame()");
		// The camera is placed only after the load has finished, so it faces the newly loaded
		// machine.
		mainCam.transform.position = new Vector3(-0.2354736f, 14.42f, -12.88f);

		Quaternion rot = Quaternion.Euler(61.15134f, 0.0f, 0.0f);
		mainCam.transform.rotation = rot;
		EventSystem.current.SetSelectedGameObject(FocusSlotButton);
		Handheld.StopActivityIndicator();
	}

	/// <summary>
	/// Maps slider steps 1 to 4 to a scene suffix and, separately, a price and label for the user's
	/// currency. For example, step 3 always uses suffix "0.05", but GBP prices it at 0.05 ("5p")
	/// while USD, EUR and JPY price it at 0.10. With a currency not listed, steps 2 to 4 leave the
	/// previous price and label unchanged.
	/// </summary>
	public void MachinePriceSlider()
	{ 

		switch((int)machineAmountSlider.value)
		{
			case 1:
				machinePriceSelected = 0.01M;
				SelectedMachineValueSuffix = "0.01";
				if (LocalizationInitialise.Instance.userCurrency == "USD" || LocalizationInitialise.Instance.userCurrency == "EUR")
				{
					TextMachinePrice.text = "1c";
				}
				if (LocalizationInitialise.Instance.userCurrency == "GBP")
				{
					TextMachinePrice.text = "1p";
				}
				if (LocalizationInitialise.Instance.userCurrency == "JPY")
				{
					TextMachinePrice.text = "1円";
				}
				break;
			case 2:
				SelectedMachineValueSuffix = "0.02";
				if (LocalizationInitialise.Instance.userCurrency == "USD")
				{
					TextMachinePrice.text = "5c";
					machinePriceSelected = 0.05M;
				}
				if (LocalizationInitialise.Instance.userCurrency == "JPY")
				{
					TextMachinePrice.text = "5円";
					machinePriceSelected = 0.05M;
				}
				if (LocalizationInitialise.Instance.userCurrency == "EUR")
				{
					TextMachinePrice.text = "5c";
					machinePriceSelected = 0.05M;
				}
				if (LocalizationInitialise.Instance.userCurrency == "GBP")
				{
					TextMachinePrice.text = "2p";
					machinePriceSelected = 0.02M;
				}
				break;
			case 3:
				SelectedMachineValueSuffix = "0.05";
				if (LocalizationInitialise.Instance.userCurrency == "USD")
				{
					machinePriceSelected = 0.10M;
					TextMachinePrice.text = "10c";
				}
				if (LocalizationInitialise.Instance.userCurrency == "JPY")
				{
					machinePriceSelected = 0.10M;
					TextMachinePrice.text = "10円";
				}
				if (LocalizationInitialise.Instance.userCurrency == "EUR")
				{
					machinePriceSelected = 0.10M;
					TextMachinePrice.text = "10c";
				}
				if (LocalizationInitialise.Instance.userCurrency == "GBP")
				{
					TextMachinePrice.text = "5p";
					machinePriceSelected = 0.05M;
				}
				break;
			case 4:
				SelectedMachineValueSuffix = "0.10";
				if (LocalizationInitialise.Instance.userCurrency == "USD")
				{
					machinePriceSelected = 0.25M;
					TextMachinePrice.text = "25c";
				}
				if (LocalizationInitialise.Instance.userCurrency == "JPY")
				{
					machinePriceSelected = 0.50M;
					TextMachinePrice.text = "50円";
				}
				if (LocalizationInitialise.Instance.userCurrency == "EUR")
				{
					machinePriceSelected = 0.20M;
					TextMachinePrice.text = "20c";
				}
				if (LocalizationInitialise.Instance.userCurrency == "GBP")
				{
					TextMachinePrice.text = "10p";
					machinePriceSelected = 0.10M;
				}
				break;
		}
		// Redraws the coin count, since the same cash buys a different number of coins at the new
		// price.
		UpdateCashBalance(0, "NoSound");
		UpdateBackground();

	}

	public void MachineTypeSlider()
	{
		// The slider value counts from 1, so value 1 reads saMachineNames[0]. A name that matches
		// no case keeps the previous SelectedMachineName but still sets the localized title.
		switch (saMachineNames[(int)machineTypeSlider.value - 1])
		{

			case "SCENE_BUILDING_SITE":
				SelectedMachineName = "BuildingSite";
				break;
			case "SCENE_CARD_DECK":
				SelectedMachineName = "CardDeck";
				break;
			case "SCENE_TRIPLE_DECKER":
				SelectedMachineName = "TripleDecker";
				break;
		}

		TextMachineName.text = LanguageManager.Instance.GetTextValue(saMachineNames[(int)machineTypeSlider.value - 1]);
		UpdateBackground();
		// MachinePriceSlider redraws the balance and calls UpdateBackground again with the same
		// names.
		MachinePriceSlider();
	}

	void UpdateBackground()
	{
		string lsPath = SelectedMachineName + SelectedMachineValueSuffix;

		// Loads a per-currency image such as "Machine/USD/CardDeck0.02". When no such resource
		// exists, the previous image stays.
		Texture lsTexture = Resources.Load("Machine/" + LocalizationInitialise.Instance.userCurrency + "/" + lsPath, typeof(Texture)) as Texture;

		if (lsTexture != null)
		{
			machineTypeImage.texture = lsTexture;
		}
	}

	public void SpawnSlot1()
	{
		if (Spawnpoint == null)
		{
			Spawnpoint = GameObject.Find("Spawnpoint");
		}

		// Spawnpoint is looked up lazily above because it belongs to the additively loaded machine
		// scene.
		CoinSpawner machine1 = (CoinSpawner)Spawnpoint.GetComponent(typeof(CoinSpawner));
		machine1.SpawnCoinInSlot();

		BonusManager.Instance.EnableBonusButtons();
	}

	public void InGameAchievements()
	{
		//checks if its connected, if yes call loadAchievement, else call connect
		if (GooglePlayConnection.CheckState())
		{
			Debug.Log("Calling loadAchievements()");
			GooglePlayServiceManager.Instance.loadAchievements();
		}
		else
		{
			Debug.Log("Calling connect() as not connected");
			GooglePlayServiceManager.Instance.Connect();
		}
	}

	public void InGameLoadLeaderboard()
	{
		if (GooglePlayConnection.CheckState())
		{
			Debug.Log("Calling LoadScore()");
			GooglePlayServiceManager.instance.LoadScore(string.Empty, true);
		}
		else
		{
			Debug.Log("Calling connect() as not connected");
			GooglePlayServiceManager.Instance.Connect();
		}
	}



	/// <summary>
	/// sType selects side effects. Any value except "Collector" or "Update" may flash a panel, and
	/// any value except "NoSound" plays the collector sound. "Collector" also counts toward this
	/// game's winnings, and "Purchase_of_cash" updates lifetime purchases. Passing 0 with "NoSound"
	/// is used as a plain redraw.
	/// </summary>
	public void UpdateCashBalance(decimal cashtoadd, string sType)
	{
		if(sType != "Collector" && sType != "Update")
		{
			FlashBonusTypePanel(sType, 2.0f);
		}
		if(sType !="NoSound")
		{
			CollectorAudioSource.Play();
		}
		if(sType =="Collector")
		{
			gameTotalWinnings += cashtoadd;
		}
		if(sType == "Purchase_of_cash")
        {
			GooglePlayManager.Instance.UnlockAchievementById("<ACHIEVEMENT_ID_RED_HEADER_GAMBLER>"); //unlock this achievement

			decimal ltw = 0;

			// Lifetime purchases are summed under tag tcb, and the scaled total is resubmitted to
			// the purchase board on every purchase.
			if (ES2.Exists(PlayerFile + "?tag=tcb"))
			{
				ltw = ES2.Load<decimal>(PlayerFile + "?tag=tcb");
			}
			ltw += cashtoadd;
			ES2.Save(ltw, PlayerFile + "?tag=tcb");

			//unlock newskool player if more than 10.0 has been bought

			if (ltw > 10.0M)
			{
				GooglePlayManager.Instance.UnlockAchievementById("<ACHIEVEMENT_ID_NEWSKOOL_PLAYER>"); //unlock this achievement
			}
			GooglePlayServiceManager.Instance.SubmitScore("purchase_of_cash", (long)(ltw * 1000000), false);
			// A purchase enlarges the texts by 18. The nine scheduled ReduceCashFont calls take 2
			// each, 18 in all, so the size returns to normal after one second.
			CashBalDisplayText.fontSize += 18;
			CoinBalDisplayText.fontSize += 18;
			Invoke("ReduceCashFont", 0.3F);
			Invoke("ReduceCashFont", 0.6F);
			Invoke("ReduceCashFont", 0.8F);
			Invoke("ReduceCashFont", 0.8F);
			Invoke("ReduceCashFont", 0.9F);
			Invoke("ReduceCashFont", 0.9F);
			Invoke("ReduceCashFont", 1.0F);
			Invoke("ReduceCashFont", 1.0F);
			Invoke("ReduceCashFont", 1.0F);
		}
		playerCashBalance += cashtoadd;
		// Every update adds 2 to the font size, and the single ReduceCashFont 0.3 seconds later
		// takes it back off.
		CashBalDisplayText.fontSize += 2;
		CoinBalDisplayText.fontSize += 2;
		DisplayNewCoinBalance();
		Invoke("ReduceCashFont", 0.3F);
		ES2.Save(playerCashBalance, PlayerFile + "?tag=cb");
	}

	/// <summary>
	/// No floor is applied here. DisplayNewCoinBalance shows 0 coins for any balance at or below
	/// zero.
	/// </summary>
	public void DeductFromCashBalance(decimal coinFaceValue)
	{
		playerCashBalance -= coinFaceValue;
		DisplayNewCoinBalance();
		ES2.Save(playerCashBalance, PlayerFile + "?tag=cb");
	}

	public decimal GetCashBalance()
	{
		return playerCashBalance;
	}

	void DisplayNewCoinBalance()
	{

		// Coins are the balance divided by the coin price. For example, 0.57 at 0.05 gives 11.4,
		// shown as "11", while 0.03 at 0.05 gives 0.6, shown as "0".
		if(playerCashBalance > 0)
		{
		decimal bal = playerCashBalance / machinePriceSelected;
			
			if(bal < 1)
			{
				CoinBalDisplayText.text = "0";
			}
			else
			{
				CoinBalDisplayText.text = bal.ToString("0");
			}
		}
		else
		{
			CoinBalDisplayText.text = "0";
		}
		// Cash is formatted as currency in the user's culture, while the coin count uses no
		// culture.
		CashBalDisplayText.text = playerCashBalance.ToString("c", LocalizationInitialise.Instance.userCultureInfo);

	}

	void ReduceCashFont()
	{
		CashBalDisplayText.fontSize -= 2;
		CoinBalDisplayText.fontSize -= 2;
	}

	bool CheckHasEnoughCredits()
	{
		// Fewer than one whole coin disables the Play button and opens the out-of-coins message
		// once, until the balance recovers.
		decimal bal = playerCashBalance / machinePriceSelected;

		if (bal < 1)
		{
			PlayButton.GetComponent<Button>().enabled = false;

			if(!noMoneyDiagShowing)
			{
				
				AndroidMessage message = AndroidMessage.Create(LanguageManager.Instance.GetTextValue("OUT_OF_COINS_TITLE"), LanguageManager.Instance.GetTextValue("OUT_OF_COINS_TEXT"));

				// The close handler only moves keyboard and controller focus back to the visible
				// panel.
				message.ActionComplete += OnMessageNoMoneyClose; //X button was pressed

				noMoneyDiagShowing = true;
			}
			return false;
		}
		else
		{
			PlayButton.GetComponent<Button>().enabled = true;
			noMoneyDiagShowing = false;
			return true;
		}

	}

	public void FlashBonusTypePanel(string sType, float secstodisplay = 2.0f) 
	{
		// Text and ad bonus types always take the splash slot. Drop types show their shared panel
		// only while no panel is up and fewer than five have been shown. Any other sType leaves
		// splashScreen as it was, so a panel already up is shown again and gets a new hide timer.
		switch (sType)
		{
			case "Daily_bonus_cash":
			
				splashScreen = DailyPlayBonusPanel;
				
				break;
			case "Cash_splash":
				
				splashScreen = CashSplashPanel;
				
				break;
			case "VideoAdBonusComplete":
				
				splashScreen = VideoAdBonusPanelComplete;
				
				break;
			case "VideoAdBonusSkipped":
				
				splashScreen = VideoAdBonusPanelSkipped;
				
				break;
			case "Bonus_Chest_Drop":
			case "Coin_Chest_Drop":
			case "Bonus_drop" :
				if (totalBonusDropPanelsShown < 5 && splashScreen == null)
				{
					totalBonusDropPanelsShown++;
					splashScreen = BonusDropPanel;

				}
				break;
		}

		if (splashScreen != null)
		{
		splashScreen.SetActive(true);
		BonusPanelContainer.SetActive(true);
		Invoke("HideBonusPanel", secstodisplay);
		}
	}

	/// <summary>
	/// Turns off every bonus panel and the container and clears splashScreen, so the next
	/// FlashBonusTypePanel or chest open can claim the slot.
	/// </summary>
	void HideBonusPanel()
	{
		DailyPlayBonusPanel.SetActive(false);
		VideoAdBonusPanelComplete.SetActive(false);
		VideoAdBonusPanelSkipped.SetActive(false);
		CashSplashPanel.SetActive(false);
		BonusDropPanel.SetActive(false); 
		BonusChestOpenPanel.SetActive(false);
		CoinChestOpenPanel.SetActive(false);
		BonusPanelContainer.SetActive(false);
		splashScreen = null;
	}

	public void UnloadGameScene()
	{
		MenuBackground.GetComponent<RawImage>().CrossFadeAlpha(1.0f, 0.5f, true); //fade image in
		// Destroying the object found by this name is how the additive game scene is removed, so
		// the machine scenes must contain it.
		GameObject sceneDestructor = GameObject.Find("SceneDestructor");
		if (sceneDestructor != null)
		{
			Destroy(sceneDestructor);
		}
		else
		{
			Debug.Log("UnloadGameScene() :: FAILED TO UNLOAD SCENE !!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
		}
		
	}

	public void BonusChestOpen(GameObject chest)
	{
		string sTextBonus = "not set Oops!";
		// The chest's BonusName picks the localized text. BonusCash also pays out through
		// "Collector", so it adds to this game's winnings without flashing a panel.
		switch(chest.GetComponent<BonusChestValue>().BonusName)
		{
			case "ExtraChest":
				
				sTextBonus = LanguageManager.Instance.GetTextValue("EXTRA_CHEST_BONUS_TEXT");

				break; 
			case "BonusCash":
				UpdateCashBalance(chest.GetComponent<BonusChestValue>().BonusValue, "Collector");

				sTextBonus = LanguageManager.Instance.GetTextValue("BONUS_CASH_BONUS_TEXT") + chest.GetComponent<BonusChestValue>().BonusValue.ToString("c", LocalizationInitialise.Instance.userCultureInfo);

				break;
			case "ShakeyShake":
				
				sTextBonus = LanguageManager.Instance.GetTextValue("SHAKE_SHAKE_BONUS_TEXT");

				break;
			case "BouncyBall":

				sTextBonus = LanguageManager.Instance.GetTextValue("BOUNCY_BALLS_BONUS_TEXT");

				break;
			case "DoubleBubble":

				sTextBonus = LanguageManager.Instance.GetTextValue("DOUBLE_BUBBLE_BONUS_TEXT");

				break;
			case "CashSplash":

				sTextBonus = LanguageManager.Instance.GetTextValue("CASH_SPLASH_BONUS_TEXT");

				break;
			case "DoubleCollect":

				sTextBonus = LanguageManager.Instance.GetTextValue("DOUBLE_COLLECT_BONUS_TEXT") + " " + chest.GetComponent<BonusChestValue>().BonusValue.ToString("0") + " " + LanguageManager.Instance.GetTextValue("SECONDS");

				break;
		}


		// A coin-chest panel on screen takes priority, so the bonus text is skipped and only the
		// bonus is stored.
		if(splashScreen != CoinChestOpenPanel) //only if teh splash screen is not open already based on previous chest result
		{
		  HideBonusPanel();
			splashScreen = BonusChestOpenPanel;
			// The panel is activated before the Find below, because GameObject.Find only returns
			// active objects.
			splashScreen.SetActive(true);
			BonusPanelContainer.SetActive(true);

			//Set chest open text name to right name
			Text textTobeChanged = GameObject.Find("TextSplashBonusChestBonus").GetComponent<Text>();
			textTobeChanged.text = sTextBonus;

			Invoke("HideBonusPanel", 4.5f);
		}

		// Only chests marked saveable are handed to BonusManager to keep.
		if(chest.GetComponent<BonusChestValue>().IsSaveable)
		{
			BonusManager.Instance.AddBonus(chest.GetComponent<BonusChestValue>().BonusName);
		}




	}

	public void CoinChestOpen(GameObject chest)
	{
		//show open chest panel
		//Show coin name

		CoinChestValue ccv = chest.GetComponent<CoinChestValue>();

		// Any panel already up is cleared first, so the coin panel replaces it.
		if(splashScreen)
		{
		  	HideBonusPanel();
		}

		splashScreen = CoinChestOpenPanel;
		splashScreen.SetActive(true);
		BonusPanelContainer.SetActive(true);

		Text textTobeChanged = GameObject.Find("TextSplashCoinChest").GetComponent<Text>();
		// The text is set after the panel is active for the same reason, since Find skips inactive
		// objects. The lines read collection name, "GOLD", coin name and "COIN".
		textTobeChanged.text =  CollectionManager.Instance.GetCoinCollectionName(ccv.CoinName) + "\n" + LanguageManager.Instance.GetTextValue("GOLD") + "\n" + CollectionManager.Instance.GetCoinName(ccv.CoinName) + "\n" + LanguageManager.Instance.GetTextValue("COIN");

		//get coin image
		Texture newColouredImage = Resources.Load("Collections/Faces/" + CollectionManager.Instance.GetCoinCollection(ccv.CoinName) + "/" + CollectionManager.Instance.GetCoinName(ccv.CoinName) + "O", typeof(Texture)) as Texture;

		//assign immage
		GameObject.Find("ImageCoinCollected").GetComponent <RawImage>().texture = newColouredImage;
		// The coin is added before the completeness check below, so collecting the last coin of a
		// set unlocks that set's achievement on this same call.
		CollectionManager.Instance.AddToCollection(ccv.CoinName);
		Invoke("HideBonusPanel", 5.0f);

		if (CollectionManager.Instance.IsCollectionComplete(CollectionManager.Instance.GetCoinCollection(ccv.CoinName)))
        {
			//give player achievement for completing a collection
			GooglePlayManager.Instance.UnlockAchievementById(CollectionManager.Instance.GetCollectionAchievement(CollectionManager.Instance.GetCoinCollection(ccv.CoinName)));
		}
		

	}

	public void RateGame()
	{
		AndroidRateUsPopUp popUp = AndroidRateUsPopUp.Create(
		LanguageManager.Instance.GetTextValue("RATE_MSG_TITLE"),
		LanguageManager.Instance.GetTextValue("RATE_MSG_TEXT"), apdroidAppUrl);
		
		popUp.ActionComplete += OnRatePopUpClose; //X button was pressed
	}

	public void DialogPopup()
	{
		
		AndroidDialog dialog = AndroidDialog.Create("Dialog Titile", "Dialog message");
		
		dialog.ActionComplete += OnDialogClose; //X button was pressed
	}

	public void PlayAdDialogPopup()
	{
		// After five started ads in the daily window the offer is replaced by a message. The
		// counter is raised in ShowRewardedAd and reset by the daily bonus.
		if (TodaysAdCounter > 4)
		{
			AndroidMessage message = AndroidMessage.Create(LanguageManager.Instance.GetTextValue("MSGBOX_TITLE_ALL_ADS_USED"), LanguageManager.Instance.GetTextValue("MSGBOX_TEXT_ALL_ADS_USED"));

			message.ActionComplete += OnMessageClose; //X button was pressed

		}
		else
		{
			AndroidDialog dialog = AndroidDialog.Create(
			LanguageManager.Instance.GetTextValue("AD_MSG_TITLE"),
			LanguageManager.Instance.GetTextValue("AD_MSG_TEXT"));

			dialog.ActionComplete += OnPlayAdDialogClose; //X button was pressed
		}
	}

	public void PurchaseButtonCallback()
	{

		BlockingPanel.SetActive(true);
		PurchasePanel.GetComponent<Animation>().Play("purchasepanelsweepin");


		// The shown prices are fixed amounts formatted in the user's culture. The fifth one fills
		// the separate old-price text.
		float pa1000 = 0.99f;
		float pa2000 = 1.99f;
		float pa5000 = 4.99f;
		float pa10000 = 6.99f;
		float pa10000oldprice = 9.99f;

		PurchaseAmount1000Text.text = pa1000.ToString("c", LocalizationInitialise.Instance.userCultureInfo);
		PurchaseAmount2000Text.text = pa2000.ToString("c", LocalizationInitialise.Instance.userCultureInfo);
		PurchaseAmount5000Text.text = pa5000.ToString("c", LocalizationInitialise.Instance.userCultureInfo);
		PurchaseAmount10000Text.text = pa10000.ToString("c", LocalizationInitialise.Instance.userCultureInfo);
		PurchaseAmountOldPriceText.text = pa10000oldprice.ToString("c", LocalizationInitialise.Instance.userCultureInfo);
		EventSystem.current.SetSelectedGameObject(FocusPurchasePanelButton);
	}

	public void Purchase1000CoinsDialogPopup()
	{
		// Remembers the chosen pack. The purchase itself only happens if the player answers YES in
		// OnPurchaseCoinsDialogClose.
		buyAmount = 1000;
		AndroidDialog dialog = AndroidDialog.Create(
			LanguageManager.Instance.GetTextValue("PURCHASE_MSG_TITLE"),
			LanguageManager.Instance.GetTextValue("PURCHASE_MSG_TEXT_1000") );

		dialog.ActionComplete += OnPurchaseCoinsDialogClose; //X button was pressed

		if (InGameMenuPanel.activeSelf)
		{
			EventSystem.current.SetSelectedGameObject(FocusInGameMenuButton);
		}
		if (MainMenuPanel.activeSelf)
		{
			EventSystem.current.SetSelectedGameObject(FocusMainMenuButton);
		}

	}

	public void Purchase2000CoinsDialogPopup()
	{
		buyAmount = 2000;
		AndroidDialog dialog = AndroidDialog.Create(
			LanguageManager.Instance.GetTextValue("PURCHASE_MSG_TITLE"),
			LanguageManager.Instance.GetTextValue("PURCHASE_MSG_TEXT_2000"));

		dialog.ActionComplete += OnPurchaseCoinsDialogClose; //X button was pressed

		if (InGameMenuPanel.activeSelf)
		{
			EventSystem.current.SetSelectedGameObject(FocusInGameMenuButton);
		}
		if (MainMenuPanel.activeSelf)
		{
			EventSystem.current.SetSelectedGameObject(FocusMainMenuButton);
		}
	}

	public void Purchase5000CoinsDialogPopup()
	{
		buyAmount = 5000;
		AndroidDialog dialog = AndroidDialog.Create(
			LanguageManager.Instance.GetTextValue("PURCHASE_MSG_TITLE"),
			LanguageManager.Instance.GetTextValue("PURCHASE_MSG_TEXT_5000") );

		dialog.ActionComplete += OnPurchaseCoinsDialogClose; //X button was pressed

		if (InGameMenuPanel.activeSelf)
		{
			EventSystem.current.SetSelectedGameObject(FocusInGameMenuButton);
		}
		if (MainMenuPanel.activeSelf)
		{
			EventSystem.current.SetSelectedGameObject(FocusMainMenuButton);
		}
	}

	public void Purchase10000CoinsDialogPopup()
	{
		buyAmount = 10000;
		AndroidDialog dialog = AndroidDialog.Create(
			LanguageManager.Instance.GetTextValue("PURCHASE_MSG_TITLE"),
			LanguageManager.Instance.GetTextValue("PURCHASE_MSG_TEXT_10000"));

		dialog.ActionComplete += OnPurchaseCoinsDialogClose; //X button was pressed

		if (InGameMenuPanel.activeSelf)
		{
			EventSystem.current.SetSelectedGameObject(FocusInGameMenuButton);
		}
		if (MainMenuPanel.activeSelf)
		{
			EventSystem.current.SetSelectedGameObject(FocusMainMenuButton);
		}
	}

	void MessagePopUp()
	{
		
		AndroidMessage message = AndroidMessage.Create("Message Titile", "Message message");
		
		message.ActionComplete += OnMessageClose; //X button was pressed
	}

	void ShowPreloader()
	{
		Invoke("HidePreloader", 2);
		AndroidNativeUtility.ShowPreloader("Loading", "Wait 2 seconds please");
	}

	void HidePreloader()
	{
		AndroidNativeUtility.HidePreloader();
	}

	void OpenRatingPage()
	{
		AndroidNativeUtility.OpenAppRatingPage(apdroidAppUrl);
	}



	void OnRatePopUpClose(AndroidDialogResult result)
	{
		switch (result)
		{
			case AndroidDialogResult.RATED:
				Debug.Log("Rate Option pickied");
				hasRatedGame = true;
				break;
			// Remind schedules the prompt again 840 seconds later. Declining schedules nothing, so
			// the prompt does not return this session.
			case AndroidDialogResult.REMIND:
				Debug.Log("Remind Option pickied");
				Invoke("RateGame", 840);
				
				break;

			case AndroidDialogResult.DECLINED:
				Debug.Log("Declined Option pickied");
				// meh! go back into normal game						
				break;
		}
		
	}

	void OnPurchaseCoinsDialogClose(AndroidDialogResult result) 
	{
		switch (result)
		{
			case AndroidDialogResult.YES:
				Debug.Log("Yes button pressed");
				// Maps the remembered buyAmount to a product ID for GameBillingManager. A value
				// matching none of the four buys nothing.
				if (buyAmount == 1000)
                {
					GameBillingManager.purchase("1000coins");
                }
				if (buyAmount == 2000)
				{
					GameBillingManager.purchase("200coins");
				}
				if (buyAmount == 5000)
				{
					GameBillingManager.purchase("500coins");
				}
				if (buyAmount == 10000)
				{
					GameBillingManager.purchase("100coins");
				}
				break;
			case AndroidDialogResult.NO:
				Debug.Log("No button pressed");
				break;
		}
		PurchasePanel.GetComponent<Animation>().Play("purchasepanelsweepout");
		BlockingPanel.SetActive(false);

		// Focus checks run slot, in-game menu, main menu in that order. When several panels are
		// active, the last match wins.
		if (SlotPanel.activeSelf)
		{
			EventSystem.current.SetSelectedGameObject(FocusSlotButton);
		}

		if (InGameMenuPanel.activeSelf)
		{
			EventSystem.current.SetSelectedGameObject(FocusInGameMenuButton);
		}
		if (MainMenuPanel.activeSelf)
		{
			EventSystem.current.SetSelectedGameObject(FocusMainMenuButton);
		}
	}

	void OnDialogClose(AndroidDialogResult result)
	{
		switch (result)
		{
			case AndroidDialogResult.YES:
				Debug.Log("Yes button pressed");
				break;
			case AndroidDialogResult.NO:
				Debug.Log("No button pressed");
				break;
		}

		if (SlotPanel.activeSelf)
		{
			EventSystem.current.SetSelectedGameObject(FocusSlotButton);
		}

		if (InGameMenuPanel.activeSelf)
		{
			EventSystem.current.SetSelectedGameObject(FocusInGameMenuButton);
		}
		if (MainMenuPanel.activeSelf)
		{
			EventSystem.current.SetSelectedGameObject(FocusMainMenuButton);
		}
	}

	void OnPlayAdDialogClose(AndroidDialogResult result)
	{
		switch (result)
		{
			case AndroidDialogResult.YES:
				ShowRewardedAd();
				
				break;
			case AndroidDialogResult.NO:
				Debug.Log("No button pressed");
				break;
		}

		if (SlotPanel.activeSelf)
		{
			EventSystem.current.SetSelectedGameObject(FocusSlotButton);
		}

		if (InGameMenuPanel.activeSelf)
		{
			EventSystem.current.SetSelectedGameObject(FocusInGameMenuButton);
		}
		if (MainMenuPanel.activeSelf)
		{
			EventSystem.current.SetSelectedGameObject(FocusMainMenuButton);
		}
	}

	void OnMessageClose(AndroidDialogResult result)
	{
	}

	void OnMessageNoMoneyClose(AndroidDialogResult result)
	{ 

		if (SlotPanel.activeSelf)
		{
			EventSystem.current.SetSelectedGameObject(FocusSlotButton);
		}

		if (InGameMenuPanel.activeSelf)
		{
			EventSystem.current.SetSelectedGameObject(FocusInGameMenuButton);
		}
		if (MainMenuPanel.activeSelf)
		{
			EventSystem.current.SetSelectedGameObject(FocusMainMenuButton);
		}
	}

	
	public void CameraZoomSliderCallback()
	{
		Animation anim = mainCam.GetComponent<Animation>();

		// Each zoom step has its own clip. Moving down to step n, when the old step is above n,
		// plays clip n backward from its end. Otherwise clip n plays forward from 0 and
		// ClampForever holds its final pose. For example, 3 to 2 reverses CamZoom2, and 1 to 2
		// plays it forward.
		switch ((int)camerazoomslider.value)
		{
			case 0:

					if (oldSliderval > 0)
					{
						anim["CameraToMachine"].wrapMode = WrapMode.Once;
						anim["CameraToMachine"].speed = -1;
						anim["CameraToMachine"].time = anim["CameraToMachine"].length;
						anim.CrossFade("CameraToMachine");
					}
					else
					{
						anim["CameraToMachine"].wrapMode = WrapMode.ClampForever;
						anim["CameraToMachine"].speed = 1;
						anim["CameraToMachine"].time = 0.0f;
						anim.CrossFade("CameraToMachine");
				}
				break;
			case 1:
				if (oldSliderval > 1)
				{
					anim["CamZoom1"].wrapMode = WrapMode.Once;
					anim["CamZoom1"].speed = -1;
					anim["CamZoom1"].time = anim["CamZoom1"].length;
					anim.CrossFade("CamZoom1");
				}
				else
				{
					anim["CamZoom1"].wrapMode = WrapMode.ClampForever;
					anim["CamZoom1"].speed = 1;
					anim["CamZoom1"].time = 0.0f;
					anim.CrossFade("CamZoom1");
				}
				break;
			case 2:
				if (oldSliderval > 2)
				{
					anim["CamZoom2"].wrapMode = WrapMode.Once;
					anim["CamZoom2"].speed = -1;
					anim["CamZoom2"].time = anim["CamZoom2"].length;
					anim.CrossFade("CamZoom2");
				}
				else
				{
					anim["CamZoom2"].wrapMode = WrapMode.ClampForever;
					anim["CamZoom2"].speed = 1;
					anim["CamZoom2"].time = 0.0f;
					anim.CrossFade("CamZoom2");
				}
				break;
			case 3:
				if (oldSliderval > 3)
				{
					anim["CamZoom3"].wrapMode = WrapMode.Once;
					anim["CamZoom3"].speed = -1;
					anim["CamZoom3"].time = anim["CamZoom3"].length;
					anim.CrossFade("CamZoom3");
				}
				else
				{
					anim["CamZoom3"].wrapMode = WrapMode.ClampForever;
					anim["CamZoom3"].speed = 1;
					anim["CamZoom3"].time = 0.0f;
					anim.CrossFade("CamZoom3");
				}
				break;
			case 4:
				// Step 4 is reversed only when the previous value was also 4, since the checks
				// above only reverse when the old step was higher.
				if (oldSliderval == 4 )
				{
					anim["CamZoom4"].wrapMode = WrapMode.Once;
					anim["CamZoom4"].speed = -1;
					anim["CamZoom4"].time = anim["CamZoom4"].length;
					anim.CrossFade("CamZoom4");
				}
				else
				{
					anim["CamZoom4"].wrapMode = WrapMode.ClampForever;
					anim["CamZoom4"].speed = 1;
					anim["CamZoom4"].time = 0.0f;
					anim.CrossFade("CamZoom4");
				}
				break;
		}
		// Saved after the switch, so the next change compares against this step.
		oldSliderval = (int)camerazoomslider.value;
	}
	
	public void ShowRewardedAd()
	{
		if (Advertisement.IsReady("rewardedVideo"))
		{
			// The counter is raised and saved when the ad starts, so skipped or failed ads still
			// use up one of the day's views.
			TodaysAdCounter++;
			ES2.Save(TodaysAdCounter, PlayerFile + "?tag=adsPlayed");
			var options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show("rewardedVideo", options);

		}
		else
		{
			AndroidMessage message = AndroidMessage.Create(LanguageManager.Instance.GetTextValue("MSGBOX_TITLE_ADS_NOT_READY"), LanguageManager.Instance.GetTextValue("MSGBOX_TEXT_ADS_NOT_READY"));

			message.ActionComplete += OnMessageClose; //X button was pressed
		}
	}

	private void HandleShowResult(ShowResult result)
	{
		switch (result)
		{
			// Only a fully watched ad pays 0.40. The "VideoAdBonusComplete" type also flashes its
			// panel and plays the sound.
			case ShowResult.Finished:
				Debug.Log("The ad was successfully shown.");
				
				UpdateCashBalance(0.40M,"VideoAdBonusComplete");
				break;
			case ShowResult.Skipped:
				Debug.Log("The ad was skipped before reaching the end.");
				break;
			case ShowResult.Failed:
				Debug.LogError("The ad failed to be shown.");
				break;
		}

		if (SlotPanel.activeSelf)
		{
			EventSystem.current.SetSelectedGameObject(FocusSlotButton);
		}
		if (InGameMenuPanel.activeSelf)
		{
			EventSystem.current.SetSelectedGameObject(FocusInGameMenuButton);
		}
		if (MainMenuPanel.activeSelf)
		{
			EventSystem.current.SetSelectedGameObject(FocusMainMenuButton);
		}
	}

}
