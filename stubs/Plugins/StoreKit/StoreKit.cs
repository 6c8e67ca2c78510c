// Stand-in for the StoreKit plugin (in-app purchases). It answers unpaid: products are listed from
// the requested ids, a purchase fails and a restore finds nothing.
using System;
using System.Collections.Generic;
using UnityEngine;

public class StoreKitProduct
{
	public string productIdentifier;
	public string title;
	public string description;
	public string formattedPrice;
}

public class StoreKitTransaction
{
	public string productIdentifier;
}

public static class StoreKitManager
{
	public static event Action<List<StoreKitProduct>> productListReceivedEvent;
	public static event Action<string> productListRequestFailedEvent;
	public static event Action<StoreKitTransaction> purchaseSuccessfulEvent;
	public static event Action<string> purchaseCancelledEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action restoreTransactionsFinishedEvent;
	public static event Action<string> restoreTransactionsFailedEvent;

	internal static void ProductListReceived(List<StoreKitProduct> products) { if (productListReceivedEvent != null) productListReceivedEvent(products); }
	internal static void PurchaseFailed(string error) { if (purchaseFailedEvent != null) purchaseFailedEvent(error); }
	internal static void RestoreFinished() { if (restoreTransactionsFinishedEvent != null) restoreTransactionsFinishedEvent(); }
}

public static class StoreKitBinding
{
	/// <summary>
	/// Always true here, whereas the plugin asks the device whether purchases are allowed.
	/// </summary>
	public static bool canMakePayments() { return true; }

	/// <summary>
	/// The store knows no titles or prices, so each product carries its id and no price.
	/// </summary>
	public static void requestProductData(string[] productIdentifiers)
	{
		List<StoreKitProduct> products = new List<StoreKitProduct>();
		foreach (string id in productIdentifiers)
		{
			products.Add(new StoreKitProduct { productIdentifier = id, title = id, description = string.Empty, formattedPrice = "--" });
		}
		PluginQueue.Later(() => StoreKitManager.ProductListReceived(products));
	}

	public static void purchaseProduct(string productIdentifier, int quantity)
	{
		UnityStub.Engine.Output("StoreKit: purchase " + productIdentifier + " (unpaid)");
		// The quantity is ignored and no payment sheet opens, so every purchase ends in
		// purchaseFailedEvent.
		PluginQueue.Later(() => StoreKitManager.PurchaseFailed("Payment not made"));
	}

	public static void restoreCompletedTransactions()
	{
		UnityStub.Engine.Output("StoreKit: restore purchases (0 found)");
		PluginQueue.Later(StoreKitManager.RestoreFinished);
	}

	public static List<StoreKitTransaction> getAllSavedTransactions() { return new List<StoreKitTransaction>(); }
}
