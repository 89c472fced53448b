using UnityEngine;

/// <summary>
/// The bonus a bonus chest holds: its name, its value (cash or seconds) and whether the player
/// keeps it to use later.
/// </summary>
public class BonusChestValue : MonoBehaviour {

	public string BonusName;
	public decimal BonusValue;
	public bool IsSaveable;
}
