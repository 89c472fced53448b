using UnityEngine;

/// <summary>
/// The collectable coin a coin chest holds, as a collection ID such as "US_01_08_Roosevelt".
/// </summary>
public class CoinChestValue : MonoBehaviour {

	public string CoinName;
}
