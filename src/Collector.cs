/*
 * Handles objects entering the collector zone. Coins add their value to the cash balance, doubled
 * when DoubleCollect is set, and count toward the game total, but only while isCollecting is true.
 * Coins are removed through CoinSpawner either way. Chests are opened through GameManager and
 * removed through PrizeSpawner, and a replacement is queued 10 seconds later. StopFor pauses only
 * the crediting.
 */
using UnityEngine;

public class Collector : MonoBehaviour {
	private float thisWinTotal;
	
	private GameObject Spawnpoint;

	
	CoinSpawner cs;
	PrizeSpawner ps;

	private bool isCollecting = true;
	
	public bool DoubleCollect;
	
	void Start() {
		if (Spawnpoint == null) {
			// A GameObject named "Spawnpoint" must exist, because both spawner lookups below read
			// it.
			Spawnpoint = GameObject.Find("Spawnpoint");
			
		}
		cs = (CoinSpawner)Spawnpoint.GetComponent(typeof(CoinSpawner));
		ps = (PrizeSpawner)Spawnpoint.GetComponent(typeof(PrizeSpawner));
		
	}

	void OnTriggerEnter(Collider other) {
		if(other.CompareTag("Coin")) {
			decimal coinVal = other.gameObject.GetComponentInChildren<coinValue>().coinFace.value;
			if (isCollecting) {
				if (DoubleCollect) {
					GameManager.Instance.UpdateCashBalance(coinVal * 2, "Collector");
					
				} else {
					GameManager.Instance.UpdateCashBalance(coinVal, "Collector");
				}
				
				GameManager.Instance.collectedCoinsThisGame++;
			}
			if(cs == null) {
				cs = (CoinSpawner)Spawnpoint.GetComponent(typeof(CoinSpawner));
			}
			cs.RemoveCoin(other.gameObject);
		}
		if(other.CompareTag("CoinChest")) {
			
			GameManager.Instance.CoinChestOpen(other.gameObject);
			ps.RemovePrize(other.gameObject);
			Invoke("SpawnReplacementCoinChest", 10);
			
		}
		
		if(other.CompareTag("BonusChest")) {
			// An "ExtraChest" bonus queues an extra replacement on top of the one queued below, so
			// two bonus chests drop after 10 seconds.
			if (other.gameObject.GetComponent<BonusChestValue>().BonusName == "ExtraChest") {
				Invoke("SpawnReplacementBonusChest", 10);
			}
			GameManager.Instance.BonusChestOpen(other.gameObject);
			ps.RemovePrize(other.gameObject);
			Invoke("SpawnReplacementBonusChest", 10);
		}
	}
	
	void SpawnReplacementCoinChest() {
		ps.DropCoinChest();
	}
	void SpawnReplacementBonusChest() {
		ps.DropBonusChest();
	}
	
	/// <summary>
	/// Invoke finds unlockCollector by its string name, so renaming that method stops collecting
	/// from resuming. Overlapping calls each queue their own unlock, and the earliest one
	/// re-enables collecting.
	/// </summary>
	public void StopFor(float seconds) {
		isCollecting = false;
		Invoke("unlockCollector", seconds);
	}
	
	void unlockCollector() {
		isCollecting = true;
	}
}
