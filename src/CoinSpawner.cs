using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sits on the machine's Spawnpoint: drops the player's coin into the machine and keeps the coins
/// it dropped until they are collected or lost.
/// </summary>
public class CoinSpawner : MonoBehaviour {

	List<GameObject> spawnedCoins = new List<GameObject>();

	/// <summary>
	/// The coin is the one CurrencyManager picks for the player's currency and machine, and its
	/// face value is what the drop costs.
	/// </summary>
	public void SpawnCoinInSlot() {
		GameObject clone = Instantiate(CurrencyManager.Instance.GetCoin(), transform.position, Quaternion.identity) as GameObject;
		GameManager.Instance.DeductFromCashBalance(clone.GetComponentInChildren<coinValue>().coinFace.value);
		spawnedCoins.Add(clone);
	}

	public void RemoveCoin(GameObject coin) {
		spawnedCoins.Remove(coin);
		Destroy(coin);
	}

	void OnDestroy() {
		foreach (GameObject coin in spawnedCoins) {
			Destroy(coin);
		}
	}
}
