// The example host's scene set-up: what the Unity editor's scenes and Resources folder would hold,
// built on the engine stand-in. Textures are blank placeholders named by their path.
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Boot registers asset builders and scene builders with EngineHost, and EngineHost runs a builder
/// when its scene index is loaded.
/// </summary>
public static class GameScenes
{
	/// <summary>
	/// Four currencies times ten values give the 40 coin prefabs registered under
	/// "Coins/CUR/CUR-VALUE".
	/// </summary>
	static readonly string[] Currencies = { "USD", "GBP", "EUR", "JPY" };
	static readonly string[] CoinValues = { "0.01", "0.02", "0.05", "0.10", "0.20", "0.25", "0.50", "1.00", "2.00", "5.00" };
	/// <summary>
	/// Three machines times four suffixes give twelve machine scenes at indices 2 to 13, plus one
	/// placeholder texture per currency for each of them.
	/// </summary>
	static readonly string[] Machines = { "BuildingSite", "CardDeck", "TripleDecker" };
	static readonly string[] Suffixes = { "0.01", "0.02", "0.05", "0.10" };
	/// <summary>
	/// These names are also the button names. BonusManager.EnableBonusButtons turns on a button
	/// whose name is in BonusesHeld, so they must match chest bonus names such as ExtraChest and
	/// BonusCash.
	/// </summary>
	static readonly string[] BonusNames = { "ExtraChest", "BonusCash", "ShakeyShake", "BouncyBall", "DoubleBubble", "CashSplash", "DoubleCollect" };

	/// <summary>Every coin CollectionManager.GetRandomCollectable can give.</summary>
	static readonly string[] Collectables = {
		"US_01_01_Truman", "US_01_02_Eisenhower", "US_01_03_Kennedy", "US_01_04_Ladybirdjohnson",
		"US_01_05_Harding", "US_01_06_Coolidge", "US_01_07_Hoover", "US_01_08_Roosevelt",
		"US_02_01_americaneagle", "US_02_02_austrailiannugget", "US_02_03_britishsovereign", "US_02_04_southafricankrugerrand",
		"US_02_05_austrianphilarmonic", "US_02_06_canadianmaple", "US_02_07_chinesepanda", "US_02_08_mexicanlibertad",
		"US_03_01_2000 Lunar Dragon", "US_03_02_2001 Lunar Snake", "US_03_03_2002 Lunar Horse", "US_03_04_2003 Lunar Sheep",
		"US_03_05_2004 Lunar Monkey", "US_03_06_2005 Lunar Rooster", "US_03_07_2006 Lunar Dog", "US_03_08_2007 Lunar Pig"
	};

	/// <summary>Clears the engine, points the saves at saveFolder, registers everything and loads scene 0.</summary>
	public static void Boot(string saveFolder)
	{
		// Reset comes first so the assets and scenes below start from an empty engine.
		EngineHost.Reset();
		// This is set before scene 0 loads, so the first save or load a manager makes already uses
		// saveFolder.
		Application.persistentDataPath = saveFolder;
		RegisterAssets();
		EngineHost.RegisterScene(0, "Startup", BuildStartup);
		EngineHost.RegisterScene(1, "Main", BuildMain);
		// Index trace: BuildingSite0.01 is 2, BuildingSite0.10 is 5, CardDeck0.01 is 6 and
		// TripleDecker0.10 is 13. Every machine scene uses the same builder.
		int index = 2;
		foreach (string machine in Machines)
		{
			foreach (string suffix in Suffixes) EngineHost.RegisterScene(index++, machine + suffix, BuildMachine);
		}
		EngineHost.LoadScene(0);
	}

	/// <summary>
	/// A null parent leaves the object at the root. The active flag is set after parenting.
	/// </summary>
	static GameObject Make(string name, GameObject parent, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent == null ? null : parent.transform;
		go.SetActive(active);
		return go;
	}

	static T Add<T>(string name, GameObject parent, bool active = true) where T : Component
	{
		return Make(name, parent, active).AddComponent<T>();
	}

	static void RegisterAssets()
	{
		foreach (string currency in Currencies)
		{
			foreach (string value in CoinValues)
			{
				// For example, "USD" and "0.05" give a prefab named "USD-0.05" tagged Coin,
				// registered at "Coins/USD/USD-0.05".
				GameObject coin = Prefab(currency + "-" + value, "Coin");
				// coinFace is a field, so assigning its value writes into the component's own
				// struct. The invariant parse turns "0.05" into 0.05M whatever the locale.
				coin.AddComponent<coinValue>().coinFace.value = decimal.Parse(value, CultureInfo.InvariantCulture);
				EngineHost.RegisterAsset("Coins/" + currency + "/" + currency + "-" + value, coin);
			}
			foreach (string machine in Machines)
			{
				foreach (string suffix in Suffixes) Placeholder("Machine/" + currency + "/" + machine + suffix);
			}
		}
		// The two coin chests get a CoinChestValue with no CoinName set.
		for (int i = 1; i <= 2; i++)
		{
			GameObject chest = Prefab("CoinChest0" + i, "CoinChest");
			chest.AddComponent<CoinChestValue>();
			EngineHost.RegisterAsset("Chests/CoinChest0" + i, chest);
		}
		// BonusChest01 holds BonusCash worth 0.50 and is not saveable. BonusChest02 holds
		// ExtraChest, is saveable and has the default value 0.
		GameObject cash = Prefab("BonusChest01", "BonusChest");
		BonusChestValue cashBonus = cash.AddComponent<BonusChestValue>();
		cashBonus.BonusName = "BonusCash";
		cashBonus.BonusValue = 0.50M;
		EngineHost.RegisterAsset("Chests/BonusChest01", cash);
		GameObject extra = Prefab("BonusChest02", "BonusChest");
		BonusChestValue extraBonus = extra.AddComponent<BonusChestValue>();
		extraBonus.BonusName = "ExtraChest";
		extraBonus.IsSaveable = true;
		EngineHost.RegisterAsset("Chests/BonusChest02", extra);
		foreach (string coin in Collectables)
		{
			// Trace: "US_01_08_Roosevelt" gives "Collections/Faces/US_01/RooseveltO", and
			// "US_03_01_2000 Lunar Dragon" gives "Collections/Faces/US_03/2000 Lunar DragonO".
			Placeholder("Collections/Faces/" + coin.Substring(0, 5) + "/" + coin.Substring(coin.LastIndexOf('_') + 1) + "O");
		}
	}

	/// <summary>
	/// Prefabs are made with no parent. The Collider is what Commands.Touch hands to a collector.
	/// </summary>
	static GameObject Prefab(string name, string tag)
	{
		GameObject go = new GameObject(name);
		go.tag = tag;
		go.AddComponent<Rigidbody>();
		go.AddComponent<Collider>();
		return go;
	}

	static void Placeholder(string path)
	{
		// Naming the texture after its path lets show print which face a slot holds.
		EngineHost.RegisterAsset(path, new Texture { name = path });
	}

	// Scene 0: the locale set-up that outlives every load, and the start-up screen it removes.
	static void BuildStartup()
	{
		// The splash screen is a child of the destructor, so it goes when LocalizationInitialise
		// is done with the destructor it is given.
		GameObject destructor = Make("SceneDestructor", null);
		Make("SplashScreen", destructor);
		GameObject launcher = Make("Launcher", null);
		launcher.AddComponent<LocalizationInitialise>().SceneDestructor = destructor;
		launcher.AddComponent<RecordInstanceOrDestroy>();
	}

	// Scene 1: the managers, the menus and panels, and the objects GameManager finds by name.
	static void BuildMain()
	{
		// CameraToMachine lasts 2 seconds and CamZoom1 to CamZoom4 last 1 second each, one clip
		// for each step of the 0 to 4 zoom slider.
		Animation camera = Add<Animation>("Main Camera", null);
		camera.AddClip("CameraToMachine", 2.0f);
		for (int i = 1; i <= 4; i++) camera.AddClip("CamZoom" + i, 1.0f);

		GameObject canvas = Make("Canvas", null);
		Add<Text>("CoinBalanceText", canvas);
		Add<Text>("CashBalanceText", canvas);
		// This text is read from the LanguageManager when scene 1 is built, in whatever language
		// it holds at that moment.
		Add<Text>("TextMachineName", canvas).text = SmartLocalization.LanguageManager.Instance.GetTextValue("SCENE_BUILDING_SITE");
		Add<Text>("SlotPriceText", canvas).text = "1c";

		GameObject managers = Make("GameManager", null);
		GameManager gm = managers.AddComponent<GameManager>();
		gm.au = managers.AddComponent<AudioSource>();
		gm.CollectorAudioSource = Add<AudioSource>("CollectorAudio", managers);
		gm.GameCanvas = canvas;
		gm.MenuBackground = Add<RawImage>("MenuBackground", canvas).gameObject;
		// The order matches Machines: building site, card deck, triple decker.
		gm.saMachineNames = new[] { "SCENE_BUILDING_SITE", "SCENE_CARD_DECK", "SCENE_TRIPLE_DECKER" };

		gm.MainMenuPanel = Make("MainMenuPanel", canvas);
		gm.FocusMainMenuButton = Make("NewGameButton", gm.MainMenuPanel);
		gm.machineTypeImage = Add<RawImage>("MachineImage", gm.MainMenuPanel);
		// The ranges match the data: 1 to 4 for the four suffixes and 1 to 3 for the three
		// machines.
		gm.machineAmountSlider = MakeSlider("machineAmountSlider", gm.MainMenuPanel, 1, 4, gm.MachinePriceSlider);
		gm.machineTypeSlider = MakeSlider("machineTypeSlider", gm.MainMenuPanel, 1, 3, gm.MachineTypeSlider);

		gm.SlotPanel = Make("SlotPanel", canvas);
		Button play = Add<Button>("PlayButton", gm.SlotPanel);
		// Because of this wiring, "press SpawnSlot1" goes through the button rather than straight
		// to the method.
		play.onClick = gm.SpawnSlot1;
		// PlayButton and FocusSlotButton are the same object.
		gm.PlayButton = gm.FocusSlotButton = play.gameObject;
		gm.camerazoomslider = MakeSlider("camerazoomslider", gm.SlotPanel, 0, 4, gm.CameraZoomSliderCallback);
		GameObject[] bonusButtons = new GameObject[BonusNames.Length];
		for (int i = 0; i < BonusNames.Length; i++)
		{
			Button button = Add<Button>(BonusNames[i], gm.SlotPanel);
			// All bonus buttons start disabled. Show lists only enabled buttons, so a bonus
			// appears there after EnableBonusButtons.
			button.enabled = false;
			bonusButtons[i] = button.gameObject;
		}

		// The container and every bonus panel start inactive, so show lists none of them until one
		// is turned on.
		gm.BonusPanelContainer = Make("BonusPanelContainer", canvas, false);
		gm.DailyPlayBonusPanel = Make("DailyPlayBonusPanel", gm.BonusPanelContainer, false);
		gm.VideoAdBonusPanelComplete = Make("VideoAdBonusPanelComplete", gm.BonusPanelContainer, false);
		gm.VideoAdBonusPanelSkipped = Make("VideoAdBonusPanelSkipped", gm.BonusPanelContainer, false);
		gm.CashSplashPanel = Make("CashSplashPanel", gm.BonusPanelContainer, false);
		gm.BonusDropPanel = Make("BonusDropPanel", gm.BonusPanelContainer, false);
		gm.BonusChestOpenPanel = Make("BonusChestOpenPanel", gm.BonusPanelContainer, false);
		Add<Text>("TextSplashBonusChestBonus", gm.BonusChestOpenPanel);
		gm.CoinChestOpenPanel = Make("CoinChestOpenPanel", gm.BonusPanelContainer, false);
		Add<Text>("TextSplashCoinChest", gm.CoinChestOpenPanel);
		Add<RawImage>("ImageCoinCollected", gm.CoinChestOpenPanel);

		gm.InGameMenuPanel = Make("InGameMenuPanel", canvas);
		// The in-game menu has one clip to sweep in and one to sweep out, each half a second.
		gm.InGameMenuPanel.AddComponent<Animation>().AddClip("inGameMenuSweepIn", 0.5f);
		gm.InGameMenuPanel.GetComponent<Animation>().AddClip("inGameMenuSweepOut", 0.5f);
		gm.FocusInGameMenuButton = Make("ResumeButton", gm.InGameMenuPanel);
		// BlockingPanel starts inactive.
		gm.BlockingPanel = Make("BlockingPanel", canvas, false);

		gm.PurchasePanel = Make("PurchasePanel", canvas);
		gm.PurchasePanel.AddComponent<Animation>().AddClip("purchasepanelsweepin", 0.5f);
		gm.PurchasePanel.GetComponent<Animation>().AddClip("purchasepanelsweepout", 0.5f);
		gm.FocusPurchasePanelButton = Make("Buy1000Button", gm.PurchasePanel);
		gm.PurchaseAmount1000Text = Add<Text>("PurchaseAmount1000Text", gm.PurchasePanel);
		gm.PurchaseAmount2000Text = Add<Text>("PurchaseAmount2000Text", gm.PurchasePanel);
		gm.PurchaseAmount5000Text = Add<Text>("PurchaseAmount5000Text", gm.PurchasePanel);
		gm.PurchaseAmount10000Text = Add<Text>("PurchaseAmount10000Text", gm.PurchasePanel);
		gm.PurchaseAmountOldPriceText = Add<Text>("PurchaseAmountOldPriceText", gm.PurchasePanel);

		Text loading = Add<Text>("LoadingText", canvas);
		loading.text = "Loading...";
		gm.LoadingText = loading.gameObject;

		// CollectionManager sits at the root, while its display panel is under the canvas and
		// starts hidden.
		CollectionManager collections = Add<CollectionManager>("CollectionManager", null);
		collections.gameObject.AddComponent<AudioSource>();
		collections.CollectableDisplayPanel = Make("CollectionsPanel", canvas, false);
		CollectionsLoader loader = collections.CollectableDisplayPanel.AddComponent<CollectionsLoader>();
		loader.oldImage = new Texture { name = "empty slot" };
		loader.CollTitleText = Add<Text>("CollectionTitleText", collections.CollectableDisplayPanel).gameObject;
		// Nine slots, Slot0 to Slot8, which show prints by index.
		loader.PlaceHolderImage = new GameObject[9];
		for (int i = 0; i < 9; i++) loader.PlaceHolderImage[i] = Add<RawImage>("Slot" + i, collections.CollectableDisplayPanel).gameObject;
		loader.nextCollButton = Make("NextCollectionButton", collections.CollectableDisplayPanel);
		loader.prevCollButton = Make("PrevCollectionButton", collections.CollectableDisplayPanel);
		// The collections panel's focus button is the next-collection button.
		gm.FocusCollectionPanelButton = loader.nextCollButton;

		Add<CurrencyManager>("CurrencyManager", null);
		// BonusManager gets the same array of bonus buttons built above.
		Add<BonusManager>("BonusManager", null).BonusButtons = bonusButtons;
	}

	// The value is set before the handler is wired, as a scene's saved value is.
	static Slider MakeSlider(string name, GameObject parent, float min, float max, System.Action handler)
	{
		Slider slider = Add<Slider>(name, parent);
		slider.minValue = min;
		slider.maxValue = max;
		slider.value = min;
		slider.onValueChanged = handler;
		return slider;
	}

	// A machine scene: everything under a SceneDestructor, so that destroying it removes the machine.
	static void BuildMachine()
	{
		// Everything in the machine sits under this root, so destroying it also destroys the
		// Spawnpoint. CoinSpawner.OnDestroy then destroys the coins it dropped.
		GameObject root = Make("SceneDestructor", null);
		GameObject spawnpoint = Make("Spawnpoint", root);
		// CoinSpawner drops each coin at this position.
		spawnpoint.transform.position = new Vector3(0, 12, 2);
		spawnpoint.AddComponent<CoinSpawner>();
		spawnpoint.AddComponent<PrizeSpawner>();
		// The drop points carry only a tag and a name, so they can be found by tag.
		for (int i = 0; i < 3; i++) Make("TopDrop" + i, root).tag = "TopDrop";
		for (int i = 0; i < 2; i++) Make("BonusChestDrop" + i, root).tag = "BonusChestDrop";
		// CoinCollector is what "edge" reaches. Both side collectors carry CollectorLose, but only
		// the left one is reached by "lose".
		Add<Collider>("CoinCollector", root).gameObject.AddComponent<Collector>();
		Add<Collider>("SideCollectorLeft", root).gameObject.AddComponent<CollectorLose>();
		Add<Collider>("SideCollectorRight", root).gameObject.AddComponent<CollectorLose>();
	}
}
