/*
 * Checks the rules behind the jobs one at a time, mostly by setting a single input directly and
 * reading the result from the managers. Those inputs include LANG, the currency string on
 * LocalizationInitialise, the ad result, a chest's contents and the collected coin list. Theories
 * run each locale, currency, price step and score type through the same checks. Facts cover edge
 * paths: an ad that is not ready, a currency with no board, an unknown collection, and sign-in
 * that has not happened yet. The last fact scans the source for requested text keys and needs
 * English text for each one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using SmartLocalization;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>The rules, branches and error paths the jobs rest on.</summary>
public class RuleTests : GameTest
{
	/// <summary>
	/// Locales whose currency has no entry fall back to USD but keep their own culture (fr_CH), and
	/// the C locale gives en-US.
	/// </summary>
	[Theory]
	[InlineData("de_DE.UTF-8", "EUR", "de-DE")]
	[InlineData("ja_JP.UTF-8", "JPY", "ja-JP")]
	[InlineData("fr_CH.UTF-8", "USD", "fr-CH")]
	[InlineData("C.UTF-8", "USD", "en-US")]
	public void TheDeviceLocaleSetsCurrencyAndNumberCulture(string lang, string currency, string culture)
	{
		Environment.SetEnvironmentVariable("LANG", lang);
		GameScenes.Boot(Saves);
		Assert.Equal(currency, LocalizationInitialise.Instance.userCurrency);
		Assert.Equal(culture, LocalizationInitialise.Instance.userCultureInfo.Name);
	}

	/// <summary>
	/// Coins shown are balance over price, rounded down: 0.60 / 0.25 = 2.4 gives 2 under en_US, and
	/// 0.60 / 0.05 gives 12 under de_DE.
	/// </summary>
	[Theory]
	[InlineData("en_US.UTF-8", 4, "25c", "2")]
	[InlineData("ja_JP.UTF-8", 4, "50円", "1")]
	[InlineData("de_DE.UTF-8", 2, "5c", "12")]
	public void EachPriceStepHasItsPriceAndLabelPerCurrency(string lang, int step, string label, string coins)
	{
		Boot(lang);
		Run("slide machineAmountSlider " + step);
		Assert.Equal(label, TextOf("SlotPriceText"));
		Assert.Equal(coins, TextOf("CoinBalanceText"));
	}

	/// <summary>
	/// Skipped and failed ads pay nothing, yet adsPlayed still becomes 1.
	/// </summary>
	[Theory]
	[InlineData(ShowResult.Skipped)]
	[InlineData(ShowResult.Failed)]
	public void AnAdNotWatchedToTheEndPaysNothingButCountsTowardTheDailyFive(ShowResult result)
	{
		Boot();
		Advertisement.Result = result;
		Run("press PlayAdDialogPopup");
		Run("answer YES");
		Assert.Equal(0.60M, Game.GetCashBalance());
		Assert.Equal(1, ES2.Load<int>("rcd3data?tag=adsPlayed"));
	}

	/// <summary>
	/// A video that is not ready gets its own dialog and leaves adsPlayed at 0.
	/// </summary>
	[Fact]
	public void AnAdThatIsNotReadySaysSoAndCountsNothing()
	{
		Boot();
		Advertisement.Ready = false;
		Run("press PlayAdDialogPopup");
		Run("answer YES");
		Assert.Equal("Video not ready", Dialog.title);
		Assert.Equal(0, ES2.Load<int>("rcd3data?tag=adsPlayed"));
	}

	/// <summary>
	/// After DECLINED, no prompt comes within 1000 s, well past the 840 s remind gap.
	/// </summary>
	[Fact]
	public void DecliningTheRatePromptClosesItForTheSession()
	{
		Boot();
		Run("wait 400");
		Run("answer DECLINED");
		Run("wait 1000");
		Assert.Null(Dialog);
	}

	/// <summary>
	/// Worked: two drops leave 0.58, and DoubleCollect pays 2 × 0.01, giving 0.60. Under StopFor
	/// the next coin is removed unpaid and uncounted, so collectedCoinsThisGame stays 1.
	/// </summary>
	[Fact]
	public void DoubleCollectPaysDoubleAndStopForPausesTheCreditButNotTheRemoval()
	{
		Boot();
		Run("press NewGame");
		Collector collector = Find("CoinCollector").GetComponent<Collector>();
		Run("press SpawnSlot1");
		Run("press SpawnSlot1");
		collector.DoubleCollect = true;
		Run("edge Coin");
		Assert.Equal(0.60M, Game.GetCashBalance());
		collector.StopFor(5);
		Run("edge Coin");
		Assert.Equal(0.60M, Game.GetCashBalance());
		Assert.Empty(Pieces("Coin"));
		Assert.Equal(1, Game.collectedCoinsThisGame);
	}

	[Fact]
	public void AChestLostOffTheSideIsReplacedAtOnce()
	{
		Boot();
		Run("press NewGame");
		Run("wait 15");
		GameObject chest = Pieces("CoinChest").Single();
		Run("lose CoinChest");
		// Unity's overloaded == reports a destroyed object as null, so this shows the lost chest
		// is destroyed; its replacement comes with no wait.
		Assert.True(chest == null);
		Assert.Single(Pieces("CoinChest"));
	}

	[Fact]
	public void TheDropPanelShowsAtMostFiveTimes()
	{
		Boot();
		List<bool> shown = new List<bool>();
		for (int i = 0; i < 6; i++)
		{
			// Each flash lasts 0.5 s and the 1 s wait lets it end, so only the show count stops
			// the sixth.
			Game.FlashBonusTypePanel("Bonus_drop", 0.5f);
			shown.Add(Game.BonusDropPanel.activeSelf);
			Run("wait 1");
		}
		Assert.Equal(new[] { true, true, true, true, true, false }, shown);
	}

	[Fact]
	public void NoBonusChestDropsPastTenTrackedPrizes()
	{
		Boot();
		Run("press NewGame");
		PrizeSpawner spawner = Find("Spawnpoint").GetComponent<PrizeSpawner>();
		// Ten coin chests fill the tracked prizes, so the bonus chest request then drops nothing.
		for (int i = 0; i < 10; i++) spawner.DropCoinChest();
		spawner.DropBonusChest();
		Assert.Empty(Pieces("BonusChest"));
	}

	[Fact]
	public void TheCoinThatCompletesACollectionUnlocksItsAchievement()
	{
		Boot();
		Run("press NewGame");
		// Seven US_02 coins are held already, so the chest's eighth completes the collection and
		// unlocks its achievement.
		CollectionManager.Instance.CoinsCollected.AddRange(new[] { "US_02_01_a", "US_02_02_b", "US_02_03_c", "US_02_04_d", "US_02_05_e", "US_02_06_f", "US_02_07_g" });
		Run("wait 15");
		Pieces("CoinChest").Single().GetComponent<CoinChestValue>().CoinName = "US_02_08_mexicanlibertad";
		Run("edge CoinChest");
		Assert.Equal(new[] { "YOUR_ACHIEVEMENT_ID_COLL_US02" }, GooglePlayManager.Instance.Achievements);
	}

	[Fact]
	public void BonusCashCreditsItsValueAndSavedBonusesComeBackNextTime()
	{
		Boot();
		BonusChestValue bonus = FirstBonusChest();
		bonus.BonusName = "BonusCash";
		// Worked: 0.60 + 0.50 = 1.10. Since the bonus is not saveable, nothing is held afterwards.
		bonus.BonusValue = 0.50M;
		bonus.IsSaveable = false;
		Run("edge BonusChest");
		Assert.Equal(1.10M, Game.GetCashBalance());
		Assert.Equal("Bonus cash! $0.50", TextOf("TextSplashBonusChestBonus"));
		Assert.Empty(BonusManager.Instance.BonusesHeld);

		// A held bonus is saved at quit and is held again after the next Boot.
		BonusManager.Instance.AddBonus("DoubleCollect");
		Run("press InGameQuitButton");
		Boot();
		Assert.Equal(new[] { "DoubleCollect" }, BonusManager.Instance.BonusesHeld);
	}

	[Fact]
	public void WinningsOfExactlyFortyCentsUnlockNothing()
	{
		Boot();
		Run("press NewGame");
		// Winnings of exactly 0.40 unlock no achievement, where 1.25 unlocks two.
		Game.gameTotalWinnings = 0.40M;
		Run("press InGameQuitButton");
		Assert.Empty(GooglePlayManager.Instance.Achievements);
	}

	[Theory]
	[InlineData("GBP", "£")]
	[InlineData("JPY", "¥")]
	[InlineData("EUR", "€")]
	[InlineData("BRL", "R$")]
	[InlineData("XYZ", "$")]
	public void EachCurrencyHasItsSymbol(string currency, string symbol)
	{
		Boot();
		LocalizationInitialise.Instance.userCurrency = currency;
		// A currency with no symbol entry, such as XYZ, falls back to "$".
		Assert.Equal(symbol, CurrencyManager.Instance.getCurrencySymbol());
	}

	[Theory]
	[InlineData("USD", "0.10", "USD-0.25", 3, "USD-1.00")]
	[InlineData("JPY", "0.10", "JPY-0.50", 3, "JPY-5.00")]
	[InlineData("EUR", "0.05", "EUR-0.10", 1, "EUR-0.20")]
	[InlineData("GBP", "0.02", "GBP-0.02", 2, "GBP-0.20")]
	[InlineData("CAD", "0.05", "USD-0.10", 1, "USD-0.25")]
	public void TheCoinAndBonusCoinFollowCurrencyAndStep(string currency, string suffix, string coin, int number, string bonus)
	{
		// Coin names join currency and value. CAD uses the USD coins, and bonus coin number 4 is
		// null in every case.
		Boot();
		LocalizationInitialise.Instance.userCurrency = currency;
		Game.SelectedMachineValueSuffix = suffix;
		Assert.Equal(coin, CurrencyManager.Instance.GetCoin().name);
		Assert.Equal(coin, CurrencyManager.Instance.getCoinName());
		Assert.Equal(bonus, CurrencyManager.Instance.getBonusCoin(number).name);
		Assert.Null(CurrencyManager.Instance.getBonusCoin(4));
	}

	/// <summary>
	/// An id splits at underscores: the first two parts name the collection, the third gives the
	/// position, and the rest is the coin name, spaces included. An unknown collection gives
	/// "Unknown", a total of 0, counts as complete, and has an empty achievement.
	/// </summary>
	[Fact]
	public void CollectionIdsGiveNameCollectionPositionTitlesAndTotals()
	{
		Boot();
		CollectionManager collections = CollectionManager.Instance;
		Assert.Equal("2000 Lunar Dragon", collections.GetCoinName("US_03_01_2000 Lunar Dragon"));
		Assert.Equal("US_03", collections.GetCoinCollection("US_03_01_2000 Lunar Dragon"));
		Assert.Equal(8, collections.GetCoinPos("US_01_08_Roosevelt"));
		Assert.Equal("Presidents", collections.GetCoinCollectionName("US_01_08_Roosevelt"));
		Assert.Equal("Lunar Years Collection", collections.GetCollDisplayTitle("US_03"));
		Assert.Equal("Unknown", collections.GetCoinCollectionName("UK_01_01_x"));
		Assert.Equal(0, collections.GetTotalInCollectionName("UK_01"));
		Assert.True(collections.IsCollectionComplete("UK_01"));
		Assert.Equal(string.Empty, collections.GetCollectionAchievement("UK_01"));
	}

	[Fact]
	public void CompletionFirstLastAndTotalsFollowTheCollectedCoins()
	{
		Boot();
		CollectionManager collections = CollectionManager.Instance;
		// With nothing collected, US_02 counts as both first and last.
		Assert.True(collections.IsFirstInCollection("US_02") && collections.IsLastInCollection("US_02"));
		collections.AddToCollection("US_03_02_2001 Lunar Snake");
		collections.AddToCollection("US_02_03_britishsovereign");
		// Adding the same id twice keeps one copy, so two distinct coins give a count of 2 across
		// two collections.
		collections.AddToCollection("US_02_03_britishsovereign");
		Assert.Equal(2, collections.CoinsCollected.Count);
		Assert.Equal(2, collections.GetTotalCollections());
		Assert.True(collections.IsFirstInCollection("US_02"));
		Assert.True(collections.IsLastInCollection("US_03"));
		Assert.False(collections.IsCollectionComplete("US_02"));
		for (int i = 1; i <= 7; i++) collections.AddToCollection("US_02_0" + i + "_coin" + i);
		Assert.True(collections.IsCollectionComplete("US_02"));
	}

	[Fact]
	public void TheRandomCollectableTurnsPresidentsIntoLunarCoinsOnceThePresidentsAreComplete()
	{
		Boot();
		CollectionManager collections = CollectionManager.Instance;
		// Reseeding with 7 replays the same 300 draws. Once eight presidents are held, each US_01
		// draw becomes a US_03 one, one for one, and the US_02 draws stay unchanged.
		EngineHost.Seed(7);
		List<string> before = Enumerable.Range(0, 300).Select(i => collections.GetRandomCollectable()).ToList();
		for (int i = 1; i <= 8; i++) collections.CoinsCollected.Add("US_01_0" + i + "_coin");
		EngineHost.Seed(7);
		List<string> after = Enumerable.Range(0, 300).Select(i => collections.GetRandomCollectable()).ToList();
		Assert.Contains(before, coin => coin.StartsWith("US_01"));
		Assert.DoesNotContain(after, coin => coin.StartsWith("US_01"));
		Assert.Equal(before.Count(coin => coin.StartsWith("US_01")), after.Count(coin => coin.StartsWith("US_03")));
		Assert.Equal(before.Count(coin => coin.StartsWith("US_02")), after.Count(coin => coin.StartsWith("US_02")));
	}

	[Fact]
	public void TheCollectionIsSavedAndLoadedBack()
	{
		Boot();
		CollectionManager.Instance.AddToCollection("US_01_04_Ladybirdjohnson");
		CollectionManager.Instance.AddToCollection("US_02_06_canadianmaple");
		Boot();
		// The collected list comes back after rebooting in the order it was added.
		Assert.Equal(new[] { "US_01_04_Ladybirdjohnson", "US_02_06_canadianmaple" }, CollectionManager.Instance.CoinsCollected);
	}

	/// <summary>
	/// currency_board picks the board by currency, with fr_CH going to the dollar board; gift_board
	/// has no board, so the score check is skipped.
	/// </summary>
	[Theory]
	[InlineData("en_GB.UTF-8", "currency_board", "YOUR_POUND_LEADERBOARD_ID")]
	[InlineData("ja_JP.UTF-8", "currency_board", "YOUR_JPY_LEADERBOARD_ID")]
	[InlineData("fr_CH.UTF-8", "currency_board", "YOUR_DOLLAR_LEADERBOARD_ID")]
	[InlineData("en_US.UTF-8", "purchase_of_cash", "YOUR_VIP_LEADERBOARD_ID")]
	[InlineData("en_US.UTF-8", "gift_board", "")]
	public void EachScoreTypeAndCurrencyHasItsBoard(string lang, string type, string board)
	{
		Boot(lang);
		Run("wait 5");
		Assert.Equal(board, GooglePlayServiceManager.Instance.FetchBoard(type));
		GooglePlayServiceManager.Instance.SubmitScore(type, 7, false);
		if (board != "") Assert.Equal(7, GooglePlayManager.Instance.GetLeaderBoard(board).GetScore(1, GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL).LongScore);
	}

	[Fact]
	public void ACurrencyWithNoBoardSubmitsNothing()
	{
		Boot();
		Run("wait 5");
		// BRL has no currency board, so submitting logs no "Score Submited".
		LocalizationInitialise.Instance.userCurrency = "BRL";
		Assert.Equal("", GooglePlayServiceManager.Instance.FetchBoard("currency_board"));
		GooglePlayServiceManager.Instance.SubmitScore("currency_board", 7, false);
		Assert.False(Logged("Score Submited"));
	}

	[Fact]
	public void AchievementsConnectFirstWhenNotConnected()
	{
		Boot();
		// Pressing achievements while signed out signs in first instead of listing achievements.
		Run("press InGameAchievements");
		Assert.True(GooglePlayServiceManager.Instance._GP_IsLoggedIn);
		Assert.False(Logged("Total Achievement"));
	}

	[Fact]
	public void TheGiftAndAccountDialogsLeadToTheRequestsAndTheSignIn()
	{
		Boot();
		// Pending game requests raise a dialog, and YES opens the requests list.
		GooglePlayManager.ActionPendingGameRequestsDetected(new List<GPGameRequest> { new GPGameRequest() });
		Assert.Equal("Pending Gifts Detected", Dialog.title);
		Run("answer YES");
		Assert.True(Logged("[google play] game requests"));

		// The account dialog lists the device account; YES selects it and signs in.
		GooglePlayManager.Instance.RetrieveDeviceGoogleAccounts();
		Assert.Contains(Environment.UserName + "@device", Dialog.message);
		Run("answer YES");
		Assert.Equal(Environment.UserName + "@device", GooglePlayManager.Instance.currentAccount);
		Assert.True(GooglePlayServiceManager.Instance._GP_IsLoggedIn);
	}

	[Fact]
	public void EveryTextKeyTheCodeAsksForHasItsEnglishText()
	{
		// Walks up from the test output folder until it finds the solution file, then reads every
		// src file plus the example scenes.
		string root = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(root, "CoinPusher.slnx"))) root = Path.GetDirectoryName(root);
		string code = string.Concat(Directory.GetFiles(Path.Combine(root, "src"), "*.cs").Select(File.ReadAllText))
			+ File.ReadAllText(Path.Combine(root, "example", "GameScenes.cs"));
		// Each match fills one of the two groups, so joining them yields the key: a literal passed
		// to GetTextValue or a quoted SCENE_ name.
		List<string> keys = Regex.Matches(code, "GetTextValue\\(\"(\\w+)\"\\)|\"(SCENE_\\w+)\"").Select(m => m.Groups[1].Value + m.Groups[2].Value).Distinct().ToList();
		// More than 30 keys shows the scan really found the code before the English texts are
		// checked.
		Assert.True(keys.Count > 30);
		Assert.Empty(keys.Where(key => string.IsNullOrEmpty(LanguageManager.Instance.GetTextValue(key))));
	}
}
