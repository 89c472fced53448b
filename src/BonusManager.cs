using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Keeps the bonuses won from saveable bonus chests, saves and loads them, and turns on the
/// button of each bonus the player holds. BonusButtons holds one button per bonus name, named
/// after it.
/// </summary>
public class BonusManager : CAB_Singleton<BonusManager> {

	public GameObject[] BonusButtons;

	private string BonusFile = "bonuses";

	public List<string> BonusesHeld = new List<string>();

	void Start () {
		LoadBonuses();
	}

	public void AddBonus(string bonusName) {
		BonusesHeld.Add(bonusName);
	}

	/// <summary>
	/// The same layout as CollectionManager.SaveCollections: a count under "count" and each bonus
	/// under "bonus1".."bonusN".
	/// </summary>
	public void SaveBonuses() {
		ES2.Save(BonusesHeld.Count, BonusFile + "?tag=count");
		int count = 0;
		foreach(string bonus in BonusesHeld) {
			count++;
			ES2.Save(bonus, BonusFile + "?tag=bonus" + count);
		}
	}

	void LoadBonuses() {
		if (ES2.Exists(BonusFile)) {
			int total = ES2.Load<int>(BonusFile + "?tag=count");
			for (int loop = 1; loop <= total; loop++) {
				BonusesHeld.Add(ES2.Load<string>(BonusFile + "?tag=bonus" + loop));
			}
		}
	}

	public void EnableBonusButtons() {
		foreach(GameObject button in BonusButtons) {
			if (BonusesHeld.Contains(button.name)) {
				button.GetComponent<Button>().enabled = true;
			}
		}
	}
}
