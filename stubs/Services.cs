// Stand-ins for the game's services, which can't be had here (not the real SDKs): DataEye analytics
// (DCItem, DCVirtualCurrency) and the WeChat share (WXShare) print what they are given, the ad SDK
// names a channel, and store billing (ChargeDelegate) answers unpaid.
using UnityEngine;

public class DCItem
{
	public static void buy(string itemId, string itemType, int itemCount, long virtualCurrency, string currencyType)
	{
		Debug.Log(string.Format("analytics: buy {0} ({1}) x{2} for {3} {4}", itemId, itemType, itemCount, virtualCurrency, currencyType));
	}
}

public class DCVirtualCurrency
{
	public static void OnChargeOnlySuccess(double currencyAmount, string currencyType, string paymentType)
	{
		Debug.Log(string.Format("analytics: charge {0} {1} via {2}", currencyAmount, currencyType, paymentType));
	}
}

public class Ad
{
	public static string Channel = "local";
}

public delegate void TransactionCallback(string sku, int count);

public class ChargeDelegate
{
	// Called when the store completes a transaction: billing here never does, only a test's own call.
	public static TransactionCallback onFinishPendingTransaction;

	public static void Charge(string sku, int count)
	{
		Debug.Log(string.Format("billing: {0} x{1} not paid", sku, count));
	}
}

public class WXShare
{
	public static void Share(Texture2D image, string text)
	{
		Debug.Log(string.Format("WeChat share: {0}x{1} picture, \"{2}\"", image.width, image.height, text));
	}
}
