using UnityEngine;

/// <summary>
/// The face value of a coin prefab, credited when the coin goes over the payout edge.
/// </summary>
public class coinValue : MonoBehaviour {

	public CoinFace coinFace;

	[System.Serializable]
	public struct CoinFace {
		public decimal value;
	}
}
