/*
 * Tracks which collectable coins the player owns as a list of ID strings, saves them with ES2, and
 * answers collection questions from the fixed layout of those IDs. An ID such as
 * "US_01_08_Roosevelt" has the collection in its first five characters, a position digit at index
 * 7, and a name after the last underscore. AddToCollection appends a coin and saves at once, Start
 * loads the list, and OnDestroy saves it again. The display callbacks drive the panel's
 * CollectionsLoader and keep the shown collection in currDisplayColl. GetRandomCollectable picks a
 * coin ID with a weighted roll.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using SmartLocalization;
using System.Security.Cryptography;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class CollectionManager : CAB_Singleton<CollectionManager> {

	public GameObject CollectableCoinHolder;
	public GameObject CollectableDisplayPanel;

	private string CollectionFile = "collections";

	public List<string> CoinsCollected = new List<string>();

	int totalCollections = 0;

	CoinSpawner cs;
	Collector collect;

	private UnityEngine.Object CoinDisplayed;	
	
	/// <summary>
	/// Code of the collection now shown in the panel; the next and previous callbacks step its
	/// two-digit number.
	/// </summary>
	private string currDisplayColl = "US_01";
	
	
	public static CollectionManager refInstance = null;
	
	/// <summary>
	/// The first instance to wake becomes refInstance; later instances leave it unchanged.
	/// </summary>
	void Awake() {
		if (refInstance == null) {
			refInstance = this;
		}
	}

	void Start () {
		LoadCollections();
	}

	void OnDestroy() {
		SaveCollections();
	}

	/// <summary>
	/// Writes the count under tag "count", then each coin under tags "collected1" to "collectedN",
	/// numbered from 1 to match LoadCollections. Leftover tags above the count are never read back,
	/// because loading stops at the count.
	/// </summary>
	public void SaveCollections() {
		ES2.Save(CoinsCollected.Count, CollectionFile + "?tag=count");
		int count = 0;
		foreach(string coin in CoinsCollected) {
			count++;
			ES2.Save(coin, CollectionFile + "?tag=collected" + count);
		}
	}

	/// <summary>
	/// Appends to CoinsCollected without clearing it first, so it must run once per session to
	/// avoid duplicate entries. If the file does not exist, the list stays as it is.
	/// </summary>
	public void LoadCollections() {
		if (ES2.Exists(CollectionFile)) {
			int total = ES2.Load<int>(CollectionFile + "?tag=count");
			for (int loop = 1; loop <= total; loop++) {
				CoinsCollected.Add(ES2.Load<string>(CollectionFile + "?tag=collected" + loop));
			}
		}
	}


	/// <summary>
	/// Returns the text after the last underscore, so "US_03_01_2000 Lunar Dragon" gives "2000
	/// Lunar Dragon". An ID with no underscore is returned whole.
	/// </summary>
	public string GetCoinName(string s) {
		int start = s.LastIndexOf('_')+1;
		return s.Substring(start);
	}

	/// <summary>
	/// Returns the first five characters, for example "US_02". An ID shorter than five characters
	/// throws.
	/// </summary>
	public string GetCoinCollection(string s) {
		return s.Substring(0, 5);
	}
	
	/// <summary>
	/// Reads only the character at index 7, the second digit of the position field.
	/// "US_01_08_Roosevelt" gives 8, and a non-digit there gives 0 because TryParse fails.
	/// </summary>
	public int GetCoinPos(string s) {
		string str = s.Substring(7, 1);
		int val = 0;
		int.TryParse(str, out val);
		return val;
	}

	public string GetCoinCollectionName(string cn) {
		switch(GetCoinCollection(cn)) {
			case "US_01": return LanguageManager.Instance.GetTextValue("US_01"); 
			case "US_02": return LanguageManager.Instance.GetTextValue("US_02");
			case "US_03": return LanguageManager.Instance.GetTextValue("US_03");
			default: return "Unknown";
		}
	}

	public string GetCollDisplayTitle(string cn) {
		switch(GetCoinCollection(cn)) {
			case "US_01": return LanguageManager.Instance.GetTextValue("COLLECTION_01"); 
			case "US_02": return LanguageManager.Instance.GetTextValue("COLLECTION_02");
			case "US_03": return LanguageManager.Instance.GetTextValue("COLLECTION_03");
			default: return "Unknown";
		}
	}

	/// <summary>
	/// A known collection counts 8 coins and an unknown one counts 0. With 0, IsCollectionComplete
	/// reports true for any unknown code.
	/// </summary>
	public int GetTotalInCollectionName(string cn) {
		switch(GetCoinCollection(cn)) {
			case "US_01": return 8; 
			case "US_02": return 8;
			case "US_03": return 8;
			default: return 0;
		}
	}

	public string GetCollectionAchievement(string coll) {
		switch(GetCoinCollection(coll)) {
			case "US_01": return "YOUR_ACHIEVEMENT_ID_COLL_US01"; 
			case "US_02": return "YOUR_ACHIEVEMENT_ID_COLL_US02";
			case "US_03": return "YOUR_ACHIEVEMENT_ID_COLL_US03"; 
			default: return string.Empty;
		}
	}

	/// <summary>
	/// Counts the owned IDs that contain coll anywhere, not only as a prefix. The collection is
	/// complete once that count reaches GetTotalInCollectionName, for example 8 coins starting
	/// "US_01".
	/// </summary>
	public bool IsCollectionComplete(string coll) {
		int totalCollected = 0;
		foreach(string coin in CoinsCollected) {
			if (coin.Contains(coll)) {
				totalCollected++;
			}
		}
		if (totalCollected < GetTotalInCollectionName(coll)) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Counts the distinct collection prefixes among owned coins, so one coin in each of US_01 and
	/// US_03 gives 2.
	/// </summary>
	public int GetTotalCollections() {
		List<string> names = new List<string>();
		foreach(string coin in CoinsCollected) {
			if (!names.Contains(GetCoinCollection(coin))) {
				names.Add(GetCoinCollection(coin));
			}
		}
		return names.Count;
	}


	/// <summary>
	/// Sorts the shared list in place, so the last element holds the highest collection code. An
	/// empty list counts as last.
	/// </summary>
	public bool IsLastInCollection(string collName) {
		if (CoinsCollected.Count == 0) {
			return true;
		}
		CoinsCollected.Sort();
		if (collName == GetCoinCollection(CoinsCollected[CoinsCollected.Count -1])) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Uses the same in-place sort as IsLastInCollection. The first element is the lowest code, and
	/// an empty list counts as first.
	/// </summary>
	public bool IsFirstInCollection(string collName) {
		CoinsCollected.Sort();
		if (CoinsCollected.Count == 0) {
			return true;
		}
		
		if (collName == GetCoinCollection(CoinsCollected[0])) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// The sound plays on every call, even for a coin already owned. A duplicate is not added
	/// again, but the list is still saved.
	/// </summary>
	public void AddToCollection(string coinName) {
		Debug.Log("Collections/Coins/"+GetCoinCollection(coinName)+"/"+GetCoinName(coinName));
		
		AudioSource audioSource = GetComponent<AudioSource>();
		if (audioSource) {
			audioSource.PlayOneShot(audioSource.clip);
		}
		if (!CoinsCollected.Contains(coinName)) {
			CoinsCollected.Add(coinName);
		}

		SaveCollections();
	}

	/// <summary>
	/// Toggles the panel. Opening it always starts at US_01. Closing it hands focus back to
	/// whichever menu panel is active.
	/// </summary>
	public void DisplayCollectionsCallback() {
		if (CollectableDisplayPanel.activeSelf) {
			CollectableDisplayPanel.GetComponent<CollectionsLoader>().ClearDisplay();
			CollectableDisplayPanel.SetActive(false);
			if(GameManager.Instance.MainMenuPanel.activeSelf) {
				EventSystem.current.SetSelectedGameObject(GameManager.Instance.FocusMainMenuButton);
			}
			if(GameManager.Instance.InGameMenuPanel.activeSelf) {
				EventSystem.current.SetSelectedGameObject(GameManager.Instance.FocusInGameMenuButton);
			}
			
		} else {
			CollectableDisplayPanel.GetComponent<CollectionsLoader>().ClearDisplay();
			CollectableDisplayPanel.GetComponent<CollectionsLoader>().FillDisplay("US_01");
			currDisplayColl = "US_01";
			CollectableDisplayPanel.SetActive(true);
			EventSystem.current.SetSelectedGameObject(GameManager.Instance.FocusCollectionPanelButton);
		}
		
	}
	
	/// <summary>
	/// Takes the two digits after "US_", so "US_01" becomes 1, then 2, then "US_02". There is no
	/// bound here; FillDisplay hides the next button on US_03 and the previous button on US_01.
	/// </summary>
	public void NextCollectionCallback() {
		string str = currDisplayColl.Substring(3, 2);
		int val = 0;
		int.TryParse(str, out val);
		val++;
		currDisplayColl = "US_"+val.ToString("00");
		CollectableDisplayPanel.GetComponent<CollectionsLoader>().ClearDisplay();
		CollectableDisplayPanel.GetComponent<CollectionsLoader>().FillDisplay(currDisplayColl);
		EventSystem.current.SetSelectedGameObject(GameManager.Instance.FocusCollectionPanelButton);
	}
	public void PrevCollectionCallback() {
		string str = currDisplayColl.Substring(3, 2);
		int val = 0;
		int.TryParse(str, out val);
		val--;
		currDisplayColl = "US_"+val.ToString("00");
		CollectableDisplayPanel.GetComponent<CollectionsLoader>().ClearDisplay();
		CollectableDisplayPanel.GetComponent<CollectionsLoader>().FillDisplay(currDisplayColl);
		EventSystem.current.SetSelectedGameObject(GameManager.Instance.FocusCollectionPanelButton);
	}

	/// <summary>
	/// Range(1,61) with ints yields 1 to 60. Rolls 39, 40 and 60 match no case and keep the default
	/// coin. Every US_01 pick becomes the US_03 coin at the same position once US_01 is complete,
	/// and US_02 picks never change. For example, Truman or its Lunar Dragon swap comes from 10
	/// listed rolls plus 3 default rolls, a chance of 13 in 60.
	/// </summary>
	public string GetRandomCollectable() {
	string CollectableToSpawn = "US_01_01_Truman";
	if (IsCollectionComplete("US_01")) {
		CollectableToSpawn = "US_03_01_2000 Lunar Dragon";
	}
	int randomNumber = UnityEngine.Random.Range(1,61);
	switch (randomNumber) {
		case 1:
			CollectableToSpawn = "US_01_08_Roosevelt";
			if (IsCollectionComplete("US_01")) {
				CollectableToSpawn = "US_03_08_2007 Lunar Pig";
			}
			break;
		case 2:
			CollectableToSpawn = "US_02_01_americaneagle";
			break;
		case 3:
			CollectableToSpawn = "US_01_04_Ladybirdjohnson";
			if (IsCollectionComplete("US_01")) {
				CollectableToSpawn = "US_03_04_2003 Lunar Sheep";
			}
			break;
		case 4:
			CollectableToSpawn = "US_02_02_austrailiannugget";
			break;
		case 5:
		case 6:
			CollectableToSpawn = "US_01_07_Hoover";
			if (IsCollectionComplete("US_01")) {
				CollectableToSpawn = "US_03_07_2006 Lunar Dog";
			}
			break;
		case 7:
		case 8:
		case 9:
		case 10:
		case 21:
		case 22:
		case 23:
		case 24:
		case 25:
			CollectableToSpawn = "US_01_06_Coolidge";
			if (IsCollectionComplete("US_01")) {
				CollectableToSpawn = "US_03_06_2005 Lunar Rooster";
			}
			break;
		case 11:
		case 12:
			CollectableToSpawn = "US_01_05_Harding";
			if (IsCollectionComplete("US_01")) {
				CollectableToSpawn = "US_03_05_2004 Lunar Monkey";
			}
			break;
		case 13:
		case 14:
		case 34:
		case 35:
			CollectableToSpawn = "US_01_02_Eisenhower";
			if (IsCollectionComplete("US_01")) {
				CollectableToSpawn = "US_03_02_2001 Lunar Snake";
			}
			break;
		case 15:
			CollectableToSpawn = "US_01_03_Kennedy";
			if (IsCollectionComplete("US_01")) {
				CollectableToSpawn = "US_03_03_2002 Lunar Horse";
			}
			break;
		case 16:
		case 17:
		case 18:
		case 19:
		case 20:
		case 26:
		case 27:
		case 28:
		case 29:
		case 30:
			CollectableToSpawn = "US_01_01_Truman";
			if (IsCollectionComplete("US_01")) {
				CollectableToSpawn = "US_03_01_2000 Lunar Dragon";
			}
			break;
		case 41:
		case 42:
		case 43:
		case 44:
		case 45:
		case 46:
			CollectableToSpawn = "US_02_04_southafricankrugerrand";
			break;
		case 47:
			CollectableToSpawn = "US_02_05_austrianphilarmonic";
			break;
		case 48:
		case 49:
		case 50:
		case 51:
			CollectableToSpawn = "US_02_03_britishsovereign";
			break;
		case 52:
		case 53:
			CollectableToSpawn = "US_02_06_canadianmaple";
			break;
		case 31:
		case 32:
		case 33:
		case 36:
		case 37:
		case 38:
		case 54:
		case 55:
		case 56:
		case 57:
		case 58:
			// Eleven rolls land here, so this coin has a chance of 11 in 60.
			CollectableToSpawn = "US_02_07_chinesepanda";
			break;
		case 59:
			CollectableToSpawn = "US_02_08_mexicanlibertad";
			break;
		}
	return CollectableToSpawn;
	}
}
