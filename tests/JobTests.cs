/*
 * Drives the game end to end through the GameTest base, one job per fact, the way a player would.
 * Each fact boots the scenes against the Saves folder and feeds text commands to Run: slide,
 * press, answer, wait, edge and lose. It then reads UI text, the cash balance, spawned pieces,
 * values stored through ES2, and the boards and achievements held by GooglePlayManager. A second
 * Boot in the same fact starts again on the same save folder, so it shows what the first session
 * stored. Waits advance game time, so each timed rule is checked just before and just after its
 * moment.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job of shared/jobs.md, driving the game as a player would.</summary>
public class JobTests : GameTest
{
	[Fact]
	public void StartUpSetsTheLocaleThenLoadsTheMainSceneAfterSevenSeconds()
	{
		// LANG is read while booting, so it has to be set before GameScenes.Boot for the pound
		// currency and en-GB culture to take effect.
		Environment.SetEnvironmentVariable("LANG", "en_GB.UTF-8");
		GameScenes.Boot(Saves);
		Assert.Equal("GBP", LocalizationInitialise.Instance.userCurrency);
		Assert.Equal("en-GB", LocalizationInitialise.Instance.userCultureInfo.Name);
		// The splash switch is bracketed in time: at 6.8 s the splash and activity indicator are
		// still up, and by 7.2 s GameManager exists and the indicator is off.
		Run("wait 6.8");
		Assert.Equal("[activity indicator on]", EngineHost.Log.Last(line => line.StartsWith("[activity")));
		Assert.Null(Find("GameManager"));
		Assert.NotNull(Find("SplashScreen"));
		Run("wait 0.4");
		Assert.NotNull(Find("GameManager"));
		Assert.Null(Find("SplashScreen"));
		Assert.Equal("[activity indicator off]", EngineHost.Log.Last(line => line.StartsWith("[activity")));

		// Reloading scene 0 must not pile up launchers; exactly one live object named Launcher
		// remains.
		EngineHost.LoadScene(0);
		Assert.Single(EngineHost.Live(), go => go.name == "Launcher");
	}

	[Fact]
	public void ANewPlayerGetsWelcomeCashAndASaveFile()
	{
		Boot();
		// A plain Boot shows the opening 0.60 with a dollar sign and writes rcd3data into the save
		// folder straight away.
		Assert.Equal(0.60M, Game.GetCashBalance());
		Assert.Equal("$0.60", TextOf("CashBalanceText"));
		Assert.True(File.Exists(Path.Combine(Saves, "rcd3data")));
	}

	[Fact]
	public void AReturningPlayerGetsBalanceSlidersRatingAndAdCountBack()
	{
		// As a ja_JP machine starts: the process culture follows LANG too.
		CultureInfo.CurrentCulture = new CultureInfo("ja-JP");
		// Worked balance: the 0.60 start plus five finished ads at 0.40 each gives the 2.60 read
		// back after the second boot.
		Boot("ja_JP.UTF-8");
		Run("slide machineAmountSlider 3");
		Run("slide machineTypeSlider 2");
		// Five watched ads use up the day's allowance, which is why the press after rebooting gets
		// "No more videos today".
		for (int i = 0; i < 5; i++) { Run("press PlayAdDialogPopup"); Run("answer YES"); }
		// At 400 s the rate prompt appears; answering RATED must keep it away in the next session,
		// checked by another 400 s wait with no dialog.
		Run("wait 400");
		Run("answer RATED");
		// Quitting stores balance, sliders, rating answer and ad count, so the second Boot can
		// restore them.
		Run("press QuitGameButton");

		Boot("ja_JP.UTF-8");
		Assert.Equal(2.60M, Game.GetCashBalance());
		Assert.Equal(3, Game.machineAmountSlider.value);
		Assert.Equal("Card Deck", TextOf("TextMachineName"));
		Run("wait 400");
		Assert.Null(Dialog);
		Run("press PlayAdDialogPopup");
		Assert.Equal("No more videos today", Dialog.title);
	}

	[Fact]
	public void ADayAfterTheLastPlayTheDailyBonusIsPaidAndTheAdCountReset()
	{
		Boot();
		for (int i = 0; i < 5; i++) { Run("press PlayAdDialogPopup"); Run("answer YES"); }
		// Backdating datelastplayed to yesterday's long date makes the next boot treat this as a
		// new day.
		ES2.Save(DateTime.Now.AddDays(-1).ToLongDateString(), "rcd3data?tag=datelastplayed");

		Boot();
		// 0.60 plus five ads at 0.40 is 2.60, so the 3.00 here is a further 0.40 daily bonus, with
		// the ad count reset so free cash is offered again.
		Assert.Equal(3.00M, Game.GetCashBalance());
		Assert.True(Game.DailyPlayBonusPanel.activeSelf);
		Run("press PlayAdDialogPopup");
		Assert.Equal("Free cash", Dialog.title);
	}

	[Fact]
	public void ChoosingAMachineSetsPriceNameCoinCountAndBackground()
	{
		// Under en_GB, price step 2 is 2p, and 0.60 / 0.02 gives the 30 coins shown.
		Boot("en_GB.UTF-8");
		Run("slide machineAmountSlider 2");
		Assert.Equal("2p", TextOf("SlotPriceText"));
		Assert.Equal("30", TextOf("CoinBalanceText"));
		// The background texture path joins currency folder, machine name and price suffix.
		Assert.Equal("Machine/GBP/BuildingSite0.02", Game.machineTypeImage.texture.name);

		Run("slide machineTypeSlider 3");
		Assert.Equal("Triple Decker", TextOf("TextMachineName"));
		// The stored machine name has no space, unlike the display text, and this form is what
		// goes into the texture path.
		Assert.Equal("TripleDecker", Game.SelectedMachineName);
		Assert.Equal("Machine/GBP/TripleDecker0.02", Game.machineTypeImage.texture.name);
	}

	[Fact]
	public void ANewGameLoadsTheMachineScenePlacesTheCameraAndStartsTheSpawners()
	{
		Boot();
		Run("slide machineTypeSlider 2");
		// NewGame is called directly; the loading text stays up until the machine scene has
		// loaded, which happens within 0.1 s.
		Game.NewGame();
		Assert.True(Game.LoadingText.activeSelf);
		Run("wait 0.1");
		Assert.False(Game.LoadingText.activeSelf);
		Assert.False(Game.MainMenuPanel.activeSelf);
		// The machine scene arrives as level 6, and the camera is then placed at a height of
		// 14.42.
		Assert.True(Logged("OnLevelWasLoaded(): called with level :6"));
		Assert.Equal(14.42f, Find("Main Camera").transform.position.y);
		Run("wait 10");
		Assert.Single(Pieces("BonusChest"));
	}

	[Fact]
	public void DroppingACoinChargesItsFaceValueAndEnablesHeldBonusButtons()
	{
		Boot();
		Run("press NewGame");
		// The bonus is held before the drop, so the drop enables DoubleCollect and leaves
		// BonusCash, which is not held, disabled.
		BonusManager.Instance.AddBonus("DoubleCollect");
		Run("press SpawnSlot1");
		// The default step is 0.01, so one drop charges a cent: 0.60 becomes 0.59, and the spawned
		// coin's face value is 0.01.
		Assert.Equal(0.59M, Game.GetCashBalance());
		Assert.Equal(0.01M, Pieces("Coin").Single().GetComponent<coinValue>().coinFace.value);
		Assert.True(Find("DoubleCollect").GetComponent<Button>().enabled);
		Assert.False(Find("BonusCash").GetComponent<Button>().enabled);
	}

	[Fact]
	public void UnderOneCoinThePlayButtonIsDisabledAndTheOutOfCoinsMessageShowsOnce()
	{
		Boot();
		// Step 4 costs 0.25, so two drops leave 0.60 − 0.50 = 0.10, under one coin, and Play is
		// disabled.
		Run("slide machineAmountSlider 4");
		Run("press NewGame");
		Run("press SpawnSlot1");
		Run("press SpawnSlot1");
		Assert.Equal(0.10M, Game.GetCashBalance());
		Assert.False(Game.PlayButton.GetComponent<Button>().enabled);
		// A third press charges nothing, and after a second exactly one "Out of coins" popup is
		// open.
		Run("press SpawnSlot1");
		Run("wait 1");
		Assert.Equal(0.10M, Game.GetCashBalance());
		Assert.Single(AndroidPopUp.Open, d => d.title == "Out of coins");
	}

	[Fact]
	public void ACoinOverTheEdgePaysItsFaceValueAndAPieceOffTheSidePaysNothing()
	{
		Boot();
		Run("press NewGame");
		Run("press SpawnSlot1");
		Run("press SpawnSlot1");
		// Two drops take 0.02, giving 0.58; the coin pushed over the edge pays its 0.01 back,
		// giving 0.59 and one collected coin.
		Run("edge Coin");
		Assert.Equal(0.59M, Game.GetCashBalance());
		Assert.Equal(1, Game.collectedCoinsThisGame);
		// A coin lost off the side is removed without any payment.
		Run("lose Coin");
		Assert.Equal(0.59M, Game.GetCashBalance());
		Assert.Empty(Pieces("Coin"));
	}

	[Fact]
	public void PrizeSpawnerDropsBonusCoinsAndChestsOnItsTimers()
	{
		// Spawner timeline in total game time: a bonus chest by 10 s, a coin chest by 15 s, one
		// 0.05 bonus coin by 31 s, and by 91 s three bonus coins worth 0.05, 0.10 and 0.25.
		Boot();
		Run("press NewGame");
		Run("wait 10");
		Assert.Single(Pieces("BonusChest"));
		Run("wait 5");
		Assert.Single(Pieces("CoinChest"));
		Run("wait 16");
		Assert.Equal("USD-0.05(Clone)", Pieces("Coin").Single().name);
		Run("wait 60");
		Assert.Equal(new[] { 0.05M, 0.10M, 0.25M }, Pieces("Coin").Select(c => c.GetComponent<coinValue>().coinFace.value));
	}

	[Fact]
	public void OpeningACoinChestShowsAndCollectsItsCoinAndDropsANewChest()
	{
		Boot();
		Run("press NewGame");
		Run("wait 15");
		// The chest's coin is overridden with a known US_02 id before the chest is opened.
		Pieces("CoinChest").Single().GetComponent<CoinChestValue>().CoinName = "US_02_03_britishsovereign";
		Run("edge CoinChest");
		Assert.Equal("World Bullion\nGold\nbritishsovereign\nCoin", TextOf("TextSplashCoinChest"));
		Assert.Equal("Collections/Faces/US_02/britishsovereignO", Find("ImageCoinCollected").GetComponent<RawImage>().texture.name);
		// The opened coin is stored as the first entry of the collections save.
		Assert.Equal("US_02_03_britishsovereign", ES2.Load<string>("collections?tag=collected1"));
		// The chest is replaced 10 s after opening, checked at 9.8 s and 10.0 s.
		Run("wait 9.8");
		Assert.Empty(Pieces("CoinChest"));
		Run("wait 0.2");
		Assert.Single(Pieces("CoinChest"));
	}

	[Fact]
	public void OpeningABonusChestShowsItsBonusKeepsASaveableOneAndQueuesExtraChests()
	{
		Boot();
		// A saveable bonus stays held after opening and is written under bonuses at quit.
		BonusChestValue bonus = FirstBonusChest();
		bonus.BonusName = "ExtraChest";
		bonus.IsSaveable = true;
		Run("edge BonusChest");
		Assert.Equal("Extra chest! Another bonus chest is on its way.", TextOf("TextSplashBonusChestBonus"));
		Assert.Equal(new[] { "ExtraChest" }, BonusManager.Instance.BonusesHeld);
		// ExtraChest queues a further chest, so two bonus chests are present ten seconds later.
		Run("wait 10");
		Assert.Equal(2, Pieces("BonusChest").Length);

		Run("press InGameQuitButton");
		Assert.Equal("ExtraChest", ES2.Load<string>("bonuses?tag=bonus1"));
	}

	[Fact]
	public void TheCollectionsPanelPagesThroughTheCollectionsWithTheirFaces()
	{
		Boot();
		// Coins are added straight to the list; the position in each id picks the placeholder
		// slot, so Roosevelt at 08 fills slot 8 and the sovereign at 03 fills slot 3.
		CollectionManager.Instance.CoinsCollected.AddRange(new[] { "US_01_08_Roosevelt", "US_02_03_britishsovereign" });
		Run("press DisplayCollectionsCallback");
		CollectionsLoader loader = Find("CollectionsPanel").GetComponent<CollectionsLoader>();
		Assert.Equal("Presidents Collection", TextOf("CollectionTitleText"));
		Assert.Equal("Collections/Faces/US_01/RooseveltO", loader.PlaceHolderImage[8].GetComponent<RawImage>().texture.name);
		Assert.False(loader.prevCollButton.activeSelf);

		// Paging runs over three collections: there is no previous button on the first and no next
		// button on the third.
		Run("press NextCollectionCallback");
		Assert.Equal("World Bullion Collection", TextOf("CollectionTitleText"));
		Assert.Equal("Collections/Faces/US_02/britishsovereignO", loader.PlaceHolderImage[3].GetComponent<RawImage>().texture.name);
		Assert.Equal("empty slot", loader.PlaceHolderImage[8].GetComponent<RawImage>().texture.name);
		Assert.True(loader.prevCollButton.activeSelf && loader.nextCollButton.activeSelf);

		Run("press NextCollectionCallback");
		Assert.False(loader.nextCollButton.activeSelf);
		Run("press PrevCollectionCallback");
		Assert.Equal("World Bullion Collection", TextOf("CollectionTitleText"));
		// Pressing the collections button a second time hides the panel.
		Run("press DisplayCollectionsCallback");
		Assert.False(loader.gameObject.activeSelf);
	}

	[Fact]
	public void QuittingAGameStoresTheBestsSubmitsScoresAndReturnsToTheMenu()
	{
		Boot();
		// Waiting 5 s lets Google Play connect before scores are submitted at quit.
		Run("wait 5");
		Run("press NewGame");
		Run("press InGameMenuButton");
		Assert.True(Game.BlockingPanel.activeSelf);
		Assert.Equal("inGameMenuSweepIn", Game.InGameMenuPanel.GetComponent<Animation>().LastPlayed);
		Run("press InGameResumeButton");
		Assert.True(Game.SlotPanel.activeSelf);

		Run("press SpawnSlot1");
		Run("edge Coin");
		// Worked score: winnings of 1.25 are submitted as 1,250,000, that is, scaled by a million.
		// The gtw and gtc keys are suffixed with the machine name and price, here
		// BuildingSite0.01.
		Game.gameTotalWinnings = 1.25M;
		Run("press InGameQuitButton");
		Assert.Equal(1.25M, ES2.Load<decimal>("rcd3data?tag=gtwBuildingSite0.01"));
		Assert.Equal(1, ES2.Load<long>("rcd3data?tag=gtcBuildingSite0.01"));
		GPLeaderBoard dollars = GooglePlayManager.Instance.GetLeaderBoard("YOUR_DOLLAR_LEADERBOARD_ID");
		Assert.Equal(1250000, dollars.GetCurrentPlayerScore(GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL).LongScore);
		Assert.Equal(new[] { "<ACHIEVEMENT_ID_BIG_POCKETS>", "<ACHIEVEMENT_ID_RICH_AS_A_SHEIKH>" }, GooglePlayManager.Instance.Achievements);
		Assert.True(Game.MainMenuPanel.activeSelf);
		// Quitting removes the machine scene's Spawnpoint and brings back the main menu.
		Assert.Null(Find("Spawnpoint"));
	}

	[Fact]
	public void BuyingCoinsShowsLocalPricesAndCreditsOnlyAPaidPurchase()
	{
		Boot("en_GB.UTF-8");
		Run("wait 5");
		Run("press PurchaseButtonCallback");
		// Under en_GB the purchase buttons show prices in pounds.
		Assert.Equal("£0.99", TextOf("PurchaseAmount1000Text"));
		Assert.Equal("£6.99", TextOf("PurchaseAmount10000Text"));
		Run("press Purchase2000CoinsDialogPopup");
		Assert.Equal("Buy 2000 coins?", Dialog.message);
		// Without a paid answer from billing, confirming credits nothing.
		Run("answer YES");
		Assert.Equal(0.60M, Game.GetCashBalance());

		// Once billing answers paid, 2000 coins credit 20.00: 0.60 becomes 20.60, the purchase
		// total tcb holds 20.00, and the VIP board gets 20 × 1,000,000.
		AndroidBillingService.AnswerPaidForTest();
		Run("press Purchase2000CoinsDialogPopup");
		Run("answer YES");
		Assert.Equal(20.60M, Game.GetCashBalance());
		Assert.Equal(20.00M, ES2.Load<decimal>("rcd3data?tag=tcb"));
		Assert.Contains("<ACHIEVEMENT_ID_NEWSKOOL_PLAYER>", GooglePlayManager.Instance.Achievements);
		Assert.Equal(20000000, GooglePlayManager.Instance.GetLeaderBoard("YOUR_VIP_LEADERBOARD_ID").GetScore(1, GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL).LongScore);
	}

	[Fact]
	public void AFinishedRewardedAdPaysFortyCents()
	{
		Boot();
		// A finished ad pays 0.40 on top of the opening 0.60, giving 1.00.
		Run("press PlayAdDialogPopup");
		Assert.Equal("Free cash", Dialog.title);
		Run("answer YES");
		Assert.Equal(1.00M, Game.GetCashBalance());
		Assert.True(Game.VideoAdBonusPanelComplete.activeSelf);
	}

	[Fact]
	public void TheRatePromptComesAt400SecondsAndRemindBringsItBack840SecondsLater()
	{
		Boot();
		// The prompt is absent at 399 s and present by 399.4 s; after REMIND it is absent 839.8 s
		// later and back 0.2 s after that.
		Run("wait 399");
		Assert.Null(Dialog);
		Run("wait 0.4");
		Assert.Equal("Enjoying the game?", Dialog.title);
		Run("answer REMIND");
		Run("wait 839.8");
		Assert.Null(Dialog);
		Run("wait 0.2");
		Assert.NotNull(Dialog);
	}

	[Fact]
	public void GooglePlayConnectsFiveSecondsInAndTheMenusReachItsBoards()
	{
		Boot();
		// Sign-in happens on a timer, so the player is not logged in at boot but is after 5 s.
		Assert.False(GooglePlayServiceManager.Instance._GP_IsLoggedIn);
		Run("wait 5");
		Assert.True(GooglePlayServiceManager.Instance._GP_IsLoggedIn);
		Run("press InGameAchievements");
		Assert.True(Logged("Total Achievement: 0"));
		Run("press InGameLoadLeaderboard");
		Assert.True(Logged("[google play] all leaderboards"));
		// LoadScore without the second argument logs no board. The call with true lists rank 1 as
		// the current user's device account with the 42 just submitted.
		GooglePlayServiceManager.Instance.SubmitScore("world_board", 42, false);
		GooglePlayServiceManager.Instance.LoadScore("world_board");
		Run("wait 0.1");
		Assert.False(Logged("[google play] leaderboard"));
		GooglePlayServiceManager.Instance.LoadScore("world_board", true);
		Run("wait 0.1");
		Assert.Single(EngineHost.Log, line => line.Contains("[google play] leaderboard YOUR_WORLD_COIN_LEADERBOARD_ID: 1. " + Environment.UserName + "@device 42"));
	}

	[Fact]
	public void TheCameraZoomSliderPlaysEachStepForwardsAndBackwardsComingDown()
	{
		Boot();
		Run("press NewGame");
		Animation camera = Find("Main Camera").GetComponent<Animation>();
		// Moving up plays the step forwards at speed 1. Moving down plays the lower step at speed
		// −1 from its end, so its time equals its length.
		Run("slide camerazoomslider 2");
		Assert.Equal("CamZoom2", camera.LastPlayed);
		Assert.Equal(1, camera["CamZoom2"].speed);
		Run("slide camerazoomslider 1");
		Assert.Equal("CamZoom1", camera.LastPlayed);
		Assert.Equal(-1, camera["CamZoom1"].speed);
		Assert.Equal(camera["CamZoom1"].length, camera["CamZoom1"].time);
	}

	[Fact]
	public void QuitSavesAndQuits()
	{
		Boot();
		// Quitting stores step 2 as the float under ma and asks the engine to quit.
		Run("slide machineAmountSlider 2");
		Run("press QuitGameButton");
		Assert.True(EngineHost.QuitRequested);
		Assert.Equal(2f, ES2.Load<float>("rcd3data?tag=ma"));
	}
}
