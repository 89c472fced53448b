using UnityEngine;

/// <summary>
/// Buys coin packs through the billing service. A paid purchase credits the pack the dialog
/// offered, at the one-cent base coin; an unpaid one credits nothing and tells the player.
/// </summary>
public static class GameBillingManager {

	public static void init() {
		// GameManager calls this on every Awake, so the handler is taken off before it is added.
		AndroidBillingService.ActionPurchaseFinished -= OnPurchaseFinished;
		AndroidBillingService.ActionPurchaseFinished += OnPurchaseFinished;
		AndroidBillingService.Connect();
	}

	public static void purchase(string sku) {
		AndroidBillingService.Purchase(sku);
	}

	static void OnPurchaseFinished(string sku, bool isPaid) {
		if (!isPaid) {
			AN_PoupsProxy.showMessage("Purchase", "The purchase was not completed, nothing was charged.", AndroidDialogTheme.ThemeDeviceDefaultDark);
			return;
		}
		decimal amount = 0;
		switch(sku) {
			case "1000coins": amount = 10.00M; break;
			case "200coins": amount = 20.00M; break;
			case "500coins": amount = 50.00M; break;
			case "100coins": amount = 100.00M; break;
		}
		GameManager.Instance.UpdateCashBalance(amount, "Purchase_of_cash");
	}
}
