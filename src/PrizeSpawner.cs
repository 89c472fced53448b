/*
 * Schedules timed prize drops onto tagged drop points and tracks each spawned object so it can be
 * cleaned up. Start loads three bonus coin prefabs from CurrencyManager and chest prefabs from
 * Resources, caches the drop points, starts one delayed coroutine per coin, and queues chest drops
 * with Invoke, adding more by machine value suffix. Each drop flashes a GameManager panel,
 * instantiates at a random point with a spin, and adds the clone to spawnedPrizes, which
 * RemovePrize and OnDestroy share.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PrizeSpawner : MonoBehaviour {
	
	public ParticleSystem SpawnEffect;
	
	GameObject Prize01;
	GameObject Prize02;
	GameObject Prize03;
	GameObject CoinChest;
	GameObject LowValBonusChest;
	GameObject HighValBonusChest;
	
	public int Prize01dropWaitSeconds = 30;
	public int Prize02dropWaitSeconds = 60;
	public int Prize03dropWaitSeconds = 90;
	
	GameObject[] coindrops;
	GameObject[] chestdrops;
	
	List<GameObject> spawnedPrizes = new List<GameObject>();

	void Start () {
		
		Prize01 = CurrencyManager.Instance.getBonusCoin(1);
		Prize02 = CurrencyManager.Instance.getBonusCoin(2);
		Prize03 = CurrencyManager.Instance.getBonusCoin(3);
		// Range(1,3) with ints returns 1 or 2, so this loads CoinChest01 or CoinChest02, chosen
		// once per spawner.
		CoinChest = Resources.Load("Chests/CoinChest0" + UnityEngine.Random.Range(1,3).ToString(), typeof(GameObject)) as GameObject;
		HighValBonusChest = Resources.Load("Chests/BonusChest01", typeof(GameObject)) as GameObject;
		LowValBonusChest = Resources.Load("Chests/BonusChest02", typeof(GameObject)) as GameObject;
		
		// The drop methods index these arrays at random, so at least one object with each tag must
		// exist when Start runs.
		coindrops = GameObject.FindGameObjectsWithTag ("TopDrop");
		chestdrops = GameObject.FindGameObjectsWithTag ("BonusChestDrop");
		
		StartCoroutine(SpawnBonusCoin(Prize01, Prize01dropWaitSeconds));
		StartCoroutine(SpawnBonusCoin(Prize02, Prize02dropWaitSeconds));
		StartCoroutine(SpawnBonusCoin(Prize03, Prize03dropWaitSeconds));
		
		// The base schedule is a bonus chest at 10 s and a coin chest at 15 s; the checks below
		// add more, e.g. "0.10" gives bonus chests at 10, 12 and 16 s and coin chests at 15, 16
		// and 21 s.
		Invoke("DropBonusChest", 10);
		Invoke("DropCoinChest", 15);
		
		// To save memory we just invoke less chests on smaller denom machines
		if(GameManager.Instance.SelectedMachineValueSuffix == "0.02" ) {
			Invoke("DropBonusChest", 12);
		}
		
		if(GameManager.Instance.SelectedMachineValueSuffix == "0.05" ) {
			Invoke("DropBonusChest", 15);
			Invoke("DropCoinChest", 16);
		}
		
		if(GameManager.Instance.SelectedMachineValueSuffix == "0.10" ) {
			Invoke("DropBonusChest", 12);
			Invoke("DropCoinChest", 16);
			Invoke("DropBonusChest", 16);
			Invoke("DropCoinChest", 21);
		}
	}
	
	void OnDestroy(){
		Debug.Log("PrizeSpawner:OnDestroy() destroying" + spawnedPrizes.Count + " chests");
		// Memory management as Resource.Loads use static variables internally
		foreach(GameObject prize in spawnedPrizes){
			Destroy(prize);
		}
		Resources.UnloadUnusedAssets();
	}
	
    /// <summary>
    /// Taking the clone out of spawnedPrizes lowers the count that DropBonusChest checks and keeps
    /// OnDestroy from destroying it again.
    /// </summary>
    public void RemovePrize(GameObject prize) {
        spawnedPrizes.Remove(prize);
        Destroy(prize);
    }
	
	/// <summary>
	/// waitSecs counts from Start; the panel flashes first and the coin appears 0.8 s later.
	/// </summary>
	IEnumerator SpawnBonusCoin(GameObject PrizeToSpawn, float waitSecs){
		yield return new WaitForSeconds(waitSecs);
		GameManager.Instance.FlashBonusTypePanel("Bonus_drop", 0.5f);
		yield return new WaitForSeconds(0.8f);
		GameObject clone = Instantiate(PrizeToSpawn,coindrops[UnityEngine.Random.Range(0,coindrops.Length)].transform.position,Quaternion.identity) as GameObject;
		clone.GetComponentInChildren<Rigidbody>().angularVelocity = new Vector3(UnityEngine.Random.Range(-1,1),UnityEngine.Random.Range(-1,-1),UnityEngine.Random.Range(-7,-10));
		
		// Store in list for memory management
		spawnedPrizes.Add(clone);
	}
	
	public void DropBonusChest(){

        // Ten tracked prizes, coins and chests together, block further bonus chests; a blocked
        // call is skipped, not retried.
        if (spawnedPrizes.Count >= 10)
        {
            return;
        }

		GameManager.Instance.FlashBonusTypePanel("Bonus_Chest_Drop",0.5f);
		
		GameObject clone;
		// Range(1,4) yields 1, 2 or 3, so the low-value chest is chosen two times in three.
		if(UnityEngine.Random.Range(1,4) > 1) {
			clone = Instantiate(LowValBonusChest,chestdrops[UnityEngine.Random.Range(0,chestdrops.Length)].transform.position,UnityEngine.Random.rotation) as GameObject;
		} else {
			clone = Instantiate(HighValBonusChest,chestdrops[UnityEngine.Random.Range(0,chestdrops.Length)].transform.position,UnityEngine.Random.rotation) as GameObject;
		}
		clone.GetComponentInChildren<Rigidbody>().angularVelocity = new Vector3(UnityEngine.Random.Range(-1,1),UnityEngine.Random.Range(-1,-1),UnityEngine.Random.Range(-7,-10));
		
		// Store in list for memory management
		spawnedPrizes.Add(clone);
	}
	
	public void DropCoinChest(){
		GameManager.Instance.FlashBonusTypePanel("Coin_Chest_Drop",0.5f);
		
		CoinChestValue chestValueHolder = CoinChest.GetComponent<CoinChestValue>();
		// The name is written on the loaded prefab itself before instantiating, so each coin chest
		// drop picks a new collectable for that prefab.
		chestValueHolder.CoinName = CollectionManager.Instance.GetRandomCollectable();
		
		GameObject clone = Instantiate(CoinChest,chestdrops[UnityEngine.Random.Range(0,chestdrops.Length)].transform.position, UnityEngine.Random.rotation) as GameObject;
		clone.GetComponentInChildren<Rigidbody>().angularVelocity = new Vector3(UnityEngine.Random.Range(-1,1),UnityEngine.Random.Range(-1,-1),UnityEngine.Random.Range(-7,-10));
		
		// Store in list for memory management
		spawnedPrizes.Add(clone);
	}
	
}
