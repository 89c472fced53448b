/*
 * Chooses coin prefabs from Resources by the machine value and the user's currency, and supplies
 * the currency symbol. GetCoin builds sCoinResourceFile from sPath plus a denomination and, for
 * the currencies it handles, also resets sPath. getCoinName and getBonusCoin then read these two
 * fields, so the prefab paths they produce depend on GetCoin having run first.
 */
using UnityEngine;
using SmartLocalization;
public class CurrencyManager : CAB_Singleton<CurrencyManager> {
	private string sCoinResourceFile;
	private string sPath = "USD/USD-";
	
	public static CurrencyManager refInstance = null;
	
	void Awake() {
		if (refInstance == null) {
			refInstance = this;
		}
	}
	
	
	/// <summary>
	/// Any currency code not listed falls back to "$".
	/// </summary>
	public string getCurrencySymbol() {
		switch(LocalizationInitialise.Instance.userCurrency) {
		case "BRL":
			return "R$";
			case "ZAR":
			return "R";
		case "NZD":
		case "AUD":
		case "CAD":
		case "USD":
			return "$";
		case "CNY":
		case "JPY":
			return "¥";
			case "EUR":
			return "€";
			case "GBP":
			return "£";
			default:
			return "$";			
		}
	}
	
	/// <summary>
	/// Drops the first four characters of the last resource file, so "USD/USD-0.25" gives
	/// "USD-0.25". It throws if GetCoin has not run, because sCoinResourceFile is still null.
	/// </summary>
	public string getCoinName() {
		return sCoinResourceFile.Substring(4);
	}
	
	public GameObject GetCoin() {
		// common coins priced the same
		switch(GameManager.Instance.SelectedMachineValueSuffix) {
		// The default mapping uses the current sPath, which may be left over from a previous call.
		// For example, "0.02" with the initial path gives "USD/USD-0.05". An unmatched suffix
		// keeps the previous file name.
		case "0.01":
			sCoinResourceFile = sPath+GameManager.Instance.SelectedMachineValueSuffix; break;
		case "0.02":
			sCoinResourceFile = sPath+"0.05"; break;
		case "0.05":
			sCoinResourceFile = sPath+"0.10"; break;
		case "0.10":
			sCoinResourceFile = sPath+"0.25"; break;
		}
		// handle specific currencies to adjust prices on the coin prefab
		switch(LocalizationInitialise.Instance.userCurrency) {
		// This group resets sPath to the USD folder and repeats the default mapping, so a path
		// left from another currency is replaced.
		case "RND":
		case "NZD":
		case "AUD":
		case "CAD":
		case "CNY":
			sPath = "USD/USD-";
			switch (GameManager.Instance.SelectedMachineValueSuffix) {
			case "0.01":
				sCoinResourceFile = sPath+GameManager.Instance.SelectedMachineValueSuffix; break;
			case "0.02":
				sCoinResourceFile = sPath+"0.05"; break;
			case "0.05":
				sCoinResourceFile = sPath+"0.10"; break;
			case "0.10":
				sCoinResourceFile = sPath+"0.25"; break;
			}
			break;
		// Same mapping as the default, except "0.10" maps to the 0.50 coin.
		case "JPY":
			sPath = "JPY/JPY-";
			switch (GameManager.Instance.SelectedMachineValueSuffix) {
			case "0.01":
				sCoinResourceFile = sPath+GameManager.Instance.SelectedMachineValueSuffix; break;
			case "0.02":
				sCoinResourceFile = sPath+"0.05"; break;
			case "0.05":
				sCoinResourceFile = sPath+"0.10"; break;
			case "0.10":
				sCoinResourceFile = sPath+"0.50"; break;
			}
			break;
		case "EUR":
			sPath = "EUR/EUR-";
			switch (GameManager.Instance.SelectedMachineValueSuffix) {
			case "0.01":
				sCoinResourceFile = sPath+GameManager.Instance.SelectedMachineValueSuffix; break;
			case "0.02":
				sCoinResourceFile = sPath+"0.05"; break;
			case "0.05":
				sCoinResourceFile = sPath+"0.10"; break;
			case "0.10":
				sCoinResourceFile = sPath+"0.20"; break;
			}
			break;
		// The GBP branch uses the machine value directly, so "0.02" loads "GBP/GBP-0.02".
		case "GBP":
			sPath = "GBP/GBP-";
			sCoinResourceFile = sPath+GameManager.Instance.SelectedMachineValueSuffix; break;
		}
		// Currencies not listed in the switch keep sPath and the file name chosen above.
		return Resources.Load("Coins/"+sCoinResourceFile, typeof(GameObject)) as GameObject;
	}
	
	/// <summary>
	/// num 1..3 picks a larger bonus coin for the machine value, with the USD folder (sPath) and JPY
	/// swapping in their own denominations. Any other num, or an unmatched value, leaves coinVal
	/// null and the load path reads "Coins/".
	/// </summary>
	public GameObject getBonusCoin(int num) {
		string coinVal = null;
		switch(num) {
		case 1:
			switch(GameManager.Instance.SelectedMachineValueSuffix) {
			case "0.01":
				coinVal = sPath+"0.05"; break;
			case "0.02":
				coinVal = sPath+"0.10"; break;
			case "0.05":
				// With "0.05": an EUR path gives "EUR/EUR-0.20", the USD folder gives
				// "USD/USD-0.25", and a JPY user gives "JPY/JPY-0.50".
				coinVal = sPath+"0.20";
				if (sPath == "USD/USD-")
					coinVal = sPath+"0.25";
				if (LocalizationInitialise.Instance.userCurrency == "JPY")
					coinVal = sPath+"0.50";
				break;
			case "0.10":
				coinVal = sPath+"1.00"; break;
			}
			break;
		case 2:
			switch(GameManager.Instance.SelectedMachineValueSuffix) {
			case "0.01":
				coinVal = sPath+"0.10"; break;
			case "0.02":
				coinVal = sPath+"0.20"; 
				if (sPath == "USD/USD-")
					coinVal = sPath+"0.25";
				if (LocalizationInitialise.Instance.userCurrency == "JPY")
					coinVal = sPath+"0.50";
				break;
			case "0.05":
				coinVal = sPath+"0.50"; break;
			case "0.10":
				coinVal = sPath+"1.00"; break;
			}
			break;
		case 3:
			switch(GameManager.Instance.SelectedMachineValueSuffix) {
			case "0.01":
				coinVal = sPath+"0.20"; 
				if (sPath == "USD/USD-")
					coinVal = sPath+"0.25";
				if (LocalizationInitialise.Instance.userCurrency == "JPY")
					coinVal = sPath+"0.50";
				break;
			case "0.02":
				coinVal = sPath+"0.50"; break;
			case "0.05":
				coinVal = sPath+"1.00"; break;
			case "0.10":
				// With "0.10": the USD folder gives 1.00, a JPY user gives 5.00, and any other
				// path gives 2.00.
				coinVal = sPath+"2.00"; 
				if (sPath == "USD/USD-")
					coinVal = sPath+"1.00";
				if (LocalizationInitialise.Instance.userCurrency == "JPY")
					coinVal = sPath+"5.00";
				break;
			}
			break;
		}
		Debug.Log("Bonus Spawn coin : Coins/"+coinVal);
		return Resources.Load("Coins/"+coinVal, typeof(GameObject)) as GameObject;
	}
}
