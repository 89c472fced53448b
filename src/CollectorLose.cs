/*
 * Handles objects that leave play without reaching the collector. Coins are removed with no
 * credit. Chests are removed and a replacement of the same kind drops at once.
 */
using UnityEngine;

public class CollectorLose : MonoBehaviour {
	private GameObject Spawnpoint;
	private CoinSpawner cs;
	private PrizeSpawner ps;
	void Start() {
		if (Spawnpoint == null) {
			Spawnpoint = GameObject.Find("Spawnpoint");
			
		}
	}
	/// <summary>
	/// Spawnpoint and both spawners are looked up on demand, so a trigger works even if Start has
	/// not found them yet.
	/// </summary>
	void OnTriggerEnter(Collider other) {
		if (Spawnpoint == null) {
			Spawnpoint = GameObject.Find("Spawnpoint");
			
		}
		if (cs == null) {
			cs = (CoinSpawner)Spawnpoint.GetComponent(typeof(CoinSpawner));
		}
		if (ps == null) {
			ps = (PrizeSpawner)Spawnpoint.GetComponent(typeof(PrizeSpawner));
		}
		if (other.CompareTag("Coin")) {
			cs.RemoveCoin(other.gameObject);
		}
		
		if (other.CompareTag("CoinChest")) {
			
			ps.RemovePrize(other.gameObject);
			ps.DropCoinChest();
		}
		if (other.CompareTag("BonusChest")) {
			
			ps.RemovePrize(other.gameObject);
			ps.DropBonusChest();
		}
		
		
	}
}
