// Stand-in for Prime31's Google In-App Billing plugin (Prime31.GoogleIAB, GoogleIABManager): no store here, and it
// answers unpaid. Billing is supported, the inventory holds no purchases, and a purchase fails unless a test has
// called GoogleIAB.TestSetPurchaseSucceeds for that product. Events are raised at once on the caller's thread.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public class GooglePurchase
	{
		public string productId;
		public string originalJson;
		public string signature;
	}

	public class GoogleSkuInfo
	{
		public string productId;
	}

#pragma warning disable 0067 // billingNotSupportedEvent and queryInventoryFailedEvent are never raised: billing always works here.
	public static class GoogleIABManager
	{
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<GooglePurchase> purchaseSucceededEvent;
		public static event Action<string, int> purchaseFailedEvent;
		public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
		public static event Action<string> consumePurchaseFailedEvent;

		internal static void BillingSupported() { if (billingSupportedEvent != null) billingSupportedEvent(); }
		internal static void QueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases, skus); }
		internal static void PurchaseSucceeded(GooglePurchase purchase) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase); }
		internal static void PurchaseFailed(string error, int response) { if (purchaseFailedEvent != null) purchaseFailedEvent(error, response); }
		internal static void ConsumeSucceeded(GooglePurchase purchase) { if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(purchase); }
		internal static void ConsumeFailed(string error) { if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(error); }
	}
#pragma warning restore 0067

	public static class GoogleIAB
	{
		private const int BILLING_RESPONSE_RESULT_USER_CANCELED = 1;

		private static HashSet<string> succeeding = new HashSet<string>();
		private static Dictionary<string, GooglePurchase> owned = new Dictionary<string, GooglePurchase>();
		private static int orderCount;

		// For tests only (the game never calls it): later purchases of productId succeed.
		public static void TestSetPurchaseSucceeds(string productId)
		{
			succeeding.Add(productId);
		}

		public static void init(string publicKey)
		{
			Debug.Log("[GoogleIAB] init");
			// The public key is ignored and billing is reported as supported at once, whereas the
			// real plugin first connects to Google Play and answers later through
			// billingSupportedEvent or billingNotSupportedEvent.
			GoogleIABManager.BillingSupported();
		}

		public static void queryInventory(string[] skus)
		{
			Debug.Log("[GoogleIAB] queryInventory " + string.Join(",", skus));
			List<GoogleSkuInfo> skuInfos = new List<GoogleSkuInfo>();
			foreach (string sku in skus)
			{
				skuInfos.Add(new GoogleSkuInfo { productId = sku });
			}
			GoogleIABManager.QueryInventorySucceeded(new List<GooglePurchase>(owned.Values), skuInfos);
		}

		public static void purchaseProduct(string sku)
		{
			Debug.Log("[GoogleIAB] purchaseProduct " + sku);
			if (!succeeding.Contains(sku))
			{
				GoogleIABManager.PurchaseFailed("purchase not made (no store here)", BILLING_RESPONSE_RESULT_USER_CANCELED);
				return;
			}
			orderCount++;
			GooglePurchase purchase = new GooglePurchase();
			purchase.productId = sku;
			purchase.originalJson = "{\"orderId\":\"TEST." + orderCount + "\",\"productId\":\"" + sku + "\",\"purchaseTime\":"
				+ DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + ",\"purchaseState\":0}";
			// The signature is empty here, whereas purchases from Google Play carry a signature of
			// originalJson that the app's public key verifies.
			purchase.signature = string.Empty;
			owned[sku] = purchase;
			GoogleIABManager.PurchaseSucceeded(purchase);
		}

		public static void consumeProduct(string sku)
		{
			Debug.Log("[GoogleIAB] consumeProduct " + sku);
			GooglePurchase purchase;
			if (owned.TryGetValue(sku, out purchase))
			{
				owned.Remove(sku);
				GoogleIABManager.ConsumeSucceeded(purchase);
			}
			else
			{
				GoogleIABManager.ConsumeFailed("item not owned: " + sku);
			}
		}
	}
}
