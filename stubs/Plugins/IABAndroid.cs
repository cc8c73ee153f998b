// Stand-in for the Prime31 Android In-App Billing plugin: billing is supported; a purchase answers unpaid unless a test sets testPaid.
using System;

public class IABAndroidManager
{
	public static event Action<bool> billingSupportedEvent;
	public static event Action<string> purchaseSucceededEvent;
	public static event Action<string> purchaseCancelledEvent;
	public static event Action<string> purchaseFailedEvent;

	internal static void BillingSupported(bool supported)
	{
		if (billingSupportedEvent != null)
		{
			billingSupportedEvent(supported);
		}
	}

	internal static void PurchaseSucceeded(string productId)
	{
		if (purchaseSucceededEvent != null)
		{
			purchaseSucceededEvent(productId);
		}
	}

	internal static void PurchaseFailed(string productId)
	{
		if (purchaseFailedEvent != null)
		{
			purchaseFailedEvent(productId);
		}
	}
}

public class IABAndroid
{
	public static bool testPaid;

	public static void init(string publicKey)
	{
		PluginLog.Write("IAB init");
	}

	public static void startCheckBillingAvailableRequest()
	{
		PluginLog.Write("IAB billing supported");
		// billingSupportedEvent fires inside this call, whereas the plugin raises it only after
		// Google Play answers.
		IABAndroidManager.BillingSupported(true);
	}

	public static void purchaseProduct(string productId)
	{
		if (testPaid)
		{
			PluginLog.Write("IAB purchase " + productId + " paid (test)");
			IABAndroidManager.PurchaseSucceeded(productId);
		}
		else
		{
			PluginLog.Write("IAB purchase " + productId + " failed: not paid");
			IABAndroidManager.PurchaseFailed(productId);
		}
	}
}
