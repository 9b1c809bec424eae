// Stand-in for Prime31's Google Play in-app billing plugin (GoogleIAB, GoogleIABManager).
// Billing is not rebuilt: the service answers unpaid (a purchase fails, the inventory is empty)
// unless a test has marked a product paid with GoogleIAB.MarkPaid. Answers come through
// GoogleIABManager's events, synchronously, inside the call that asked.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public class MonoBehaviourGUI : MonoBehaviour
	{
	}

	public class GooglePurchase
	{
		public string productId;

		public GooglePurchase(string productId)
		{
			this.productId = productId;
		}
	}

	public class GoogleSkuInfo
	{
	}

	public class GoogleIABManager
	{
		public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static event Action<GooglePurchase> purchaseSucceededEvent;

		internal static void queryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
		{
			if (queryInventorySucceededEvent != null)
				queryInventorySucceededEvent(purchases, skus);
		}

		internal static void purchaseSucceeded(GooglePurchase purchase)
		{
			if (purchaseSucceededEvent != null)
				purchaseSucceededEvent(purchase);
		}
	}

	public class GoogleIAB
	{
		static List<string> paid = new List<string>();

		// Nothing to connect to: the store answers each call as it comes.
		public static void init(string publicKey)
		{
		}

		public static void purchaseProduct(string sku)
		{
			// an unpaid purchase fails; the game listens for no failure
			if (paid.Contains(sku))
				GoogleIABManager.purchaseSucceeded(new GooglePurchase(sku));
		}

		/// <summary>
		/// Lists the products owned (marked paid); the store's sku details are not here.
		/// </summary>
		public static void queryInventory(string[] skus)
		{
			List<GooglePurchase> purchases = new List<GooglePurchase>();
			foreach (string sku in paid)
				purchases.Add(new GooglePurchase(sku));
			GoogleIABManager.queryInventorySucceeded(purchases, new List<GoogleSkuInfo>());
		}

		// For tests only: the store treats sku as bought and paid from now on.
		public static void MarkPaid(string sku)
		{
			if (!paid.Contains(sku))
				paid.Add(sku);
		}

		// For tests only: nothing is paid any more.
		public static void ClearPaid()
		{
			paid.Clear();
		}
	}
}
