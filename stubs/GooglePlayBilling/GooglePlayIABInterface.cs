// Stand-in for the Google Play in-app billing plugin's component. It lists the items it is asked for and
// answers every purchase request unpaid; it owns no purchases, so a restore finds none. Nothing is charged.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePlayIABInterface : MonoBehaviour
{
	/// <summary>The store account's currency.</summary>
	public const string StoreCurrencyCode = "JPY";

	public void Init(bool debugLog) { }

	public void GetStoreItem(HashSet<string> productIds, Action<List<StoreItemDetailData>> onSuccess, Action<string> onError)
	{
		var items = new List<StoreItemDetailData>();
		foreach (var productId in productIds) items.Add(new StoreItemDetailData(productId, StoreCurrencyCode));
		onSuccess(items);
	}

	public void RequestPurchase(string productId, Action<PurchasedItemData> onPurchased, Action onCanceled, Action onAlreadyOwned, Action<string> onError)
	{
		onError("unpaid: " + productId);
	}

	public void RestoreTransaction(Action<List<PurchasedItemData>> onRestored, Action<string> onError)
	{
		onRestored(new List<PurchasedItemData>());
	}

	public void ConsumeRestored(PurchasedItemData data, Action<PurchasedItemData> onConsumed, Action<string> onError) { onConsumed(data); }

	public void ConsumePurchased(PurchasedItemData data, Action<PurchasedItemData> onConsumed, Action<string> onError) { onConsumed(data); }
}
