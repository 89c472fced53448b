// Stand-in for the Android native plug-in's billing service (no store here): it answers every
// purchase "not paid". Only a test's own call to AnswerPaidForTest makes it answer "paid".
using System;
using UnityEngine;

public static class AndroidBillingService
{
	private static bool answerPaid;

	/// <summary>Raised with the product's id and whether it was paid.</summary>
	public static Action<string, bool> ActionPurchaseFinished;

	static AndroidBillingService()
	{
		EngineHost.Resetting += () => { answerPaid = false; ActionPurchaseFinished = null; };
	}

	/// <summary>For tests only: the purchases after this call are answered paid.</summary>
	public static void AnswerPaidForTest() { answerPaid = true; }

	public static void Connect() { Debug.Log("[billing] connected"); }

	public static void Purchase(string sku)
	{
		Debug.Log("[billing] " + sku + (answerPaid ? " paid" : " not paid"));
		if (ActionPurchaseFinished != null) ActionPurchaseFinished(sku, answerPaid);
	}
}
