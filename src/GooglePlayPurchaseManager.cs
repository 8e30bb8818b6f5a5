/*
 * Handles in-app purchases through a GooglePlayIABInterface component and the shop server: it
 * lists products, buys them, restores owned transactions and recovers an unfinished gacha
 * purchase. Listing first gets the server's shop list, keeps it in shopDataListTemp, then asks the
 * store for item details and passes on only the server items the store knows. A purchase sends the
 * store receipt and signature to the server and consumes the store item only after the server
 * accepts it. Restore takes one owned transaction per pass, registers it, consumes it and starts
 * over until none remain. The pending receipt and signature are kept in GachaAnimation's static
 * fields, which GachaResultRecovery reads.
 */
using System;
using System.Collections.Generic;
using Niku.Models.Data;
using Niku.Service;
using Niku.Models.Data.Response;
using Valtetec.Service;

/// <summary>
/// AndroidのGooglePlayを使用したPurchaseManagerクラス
/// </summary>
public class GooglePlayPurchaseManager : PurchaseManager {
	/// <summary>
	/// Store bridge component. The constructor attaches it to a new GameObject, and every store
	/// call and callback below goes through it.
	/// </summary>
	private GooglePlayIABInterface iabInterface;
	/// <summary>
	/// Holds the server shop list between the ShopList response and the store-detail callback,
	/// where OnGetStoreItems filters it.
	/// </summary>
	private List<ShopData> shopDataListTemp = new List<ShopData>();

	/// <summary>
	/// Number of server resends still allowed in OnPurchased. Each Purchase call sets it back to 3.
	/// </summary>
	private int retryCount = 3;
	
	public GooglePlayPurchaseManager() : base() {
        if (iabInterface == null) {
            // DontDestroyOnLoad keeps the object that carries the IAB component alive across scene
            // loads.
            UnityEngine.GameObject obj = new UnityEngine.GameObject("PurchaseManager");
            UnityEngine.Object.DontDestroyOnLoad(obj);
			iabInterface = obj.AddComponent<GooglePlayIABInterface>() as GooglePlayIABInterface;
			iabInterface.Init(false);
        }
	}

	/// <summary>
	/// Resends the receipt and signature stored in GachaAnimation to the server with the third
	/// argument true, as the restore path does. It stores the response but does not consume
	/// anything in the store.
	/// </summary>
	public override void GachaResultRecovery(Action onSuccess, Action onFailed) {
		string receipt = GachaAnimation.nonFinishGachaReceipt;
		string signature = GachaAnimation.nonFinishGachaSignature;
		// If either value is null or empty, nothing is sent and onFailed is called at once.
		if (string.IsNullOrEmpty(receipt) == true ||
		    string.IsNullOrEmpty(signature) == true) {
			onFailed.Call();
			return;
		}
		
		// The third argument is true here and in restore, and false for a fresh purchase in
		// OnPurchased.
		ShopServiceGenerated.New().ShopPurchaseGooglePlay(receipt, signature, true,
				delegate(ShopPurchaseResponse response) {
					DebugScreen.Log("ShopPurchaseGooglePlay + onSuccess");
					shopPurchaseResponse = response;
					onSuccess.Call();
				},
				delegate(ErrorData error) {
					onFailed.Call();
				}
			);
	}

	/// <summary>
	/// 購入済みアイテムを元に戻します。
	/// </summary>
	/// <param name='onSuccess'>
	/// 成功時コールバック
	/// </param>
	/// <param name='onFailure'>
	/// 失敗時コールバック。失敗理由と、アクションが返却されます。
	/// </param>
	public override void Restore(Action onSuccess, Action<ErrorData> onFailure) {
		base.Restore(onSuccess, onFailure);
		RestoreTransaction();
	}
	
	/// <summary>
	/// Starts one restore pass. OnRestoredConsumed calls it again after each consume, which forms
	/// the restore loop.
	/// </summary>
	private void RestoreTransaction() {
		DebugScreen.Log(this.GetType().Name + "#RestoreTransaction -in-");
		iabInterface.RestoreTransaction(OnRestoredTransactions, OnErrorRestoredTransactions);
	}
	
	/// <summary>
	/// Only the first transaction is handled per pass, and the rest are handled in later passes
	/// after it is consumed. For example, with two owned items, pass 1 and pass 2 each register and
	/// consume one, and pass 3 gets an empty list and reports success.
	/// </summary>
	private void OnRestoredTransactions(List<PurchasedItemData> restoredTransactions) {
		DebugScreen.Log(this.GetType().Name + "#OnRestoredTransactions -in-");
		if (restoredTransactions.Count > 0) {
			// The server registration and the consume both act on this same entry, so they stay
			// paired.
			PurchasedItemData lastReceipt = restoredTransactions[0];

			ShopServiceGenerated.New().ShopPurchaseGooglePlay(lastReceipt.encodedReceipt, lastReceipt.signature, true,
					delegate(ShopPurchaseResponse response) {
						// The receipt is saved for GachaResultRecovery before the consume starts.
						GachaAnimation.nonFinishGachaReceipt = lastReceipt.encodedReceipt;
						GachaAnimation.nonFinishGachaSignature = lastReceipt.signature;
						DebugScreen.Log("ShopPurchaseGooglePlay + onSuccess");
						shopPurchaseResponse = response;
						ConsumeRestored(lastReceipt);
					},
					delegate(ErrorData error) {
						// When IsClearReceipt holds, the transaction is consumed anyway and the
						// gacha data is reset. OnFailureRestore below runs in both branches.
						if(IsClearReceipt(error)){
							//所持しているトランザクションはサーバ上には存在しない不正なトランザクションであるとして消費する。
							ConsumeRestored(lastReceipt);
							GachaAnimation.ResetGachaData();
							GachaAnimation.ResetGachaRecoveryData();
						}
						OnFailureRestore(error);
					}
				);
		}
		else {
			OnSuccessRestore();
		}
	}
	
	/// <summary>
	/// Consumes with the restore callbacks, so a successful consume starts another
	/// RestoreTransaction. This is also true when OnPurchased calls it after giving up.
	/// </summary>
	public void ConsumeRestored(PurchasedItemData data) {
		DebugScreen.Log(this.GetType().Name + "#ConsumeRestored -in-");
		iabInterface.ConsumeRestored(data, OnRestoredConsumed, OnRestoredErrorConsumed);
	}
	
	private void OnErrorRestoredTransactions(string errorMessage) {
		DebugScreen.Log(this.GetType().Name + "#OnErrorRestoredTransactions -in-");
		OnFailureRestore(new ErrorData(errorMessage));
	}
	
	/// <summary>
	/// A consumed item should drop out of the owned list, so the next pass moves on to the next
	/// transaction or ends with success.
	/// </summary>
	private void OnRestoredConsumed(PurchasedItemData purchasedItemData) {
		DebugScreen.Log(this.GetType().Name + "#OnRestoredConsumed -in-");
		//もう一回
		RestoreTransaction();
	}
	
	private void OnRestoredErrorConsumed(string errorMessage) {
		DebugScreen.Log(this.GetType().Name + "#OnRestoredErrorConsumed -in-");
		OnFailureRestore(new ErrorData(errorMessage));
	}

	/// <summary>
	/// 商品一覧を取得します。
	/// </summary>
	/// <param name='onSuccess'>
	/// 成功時コールバック。商品一覧が返却されます。
	/// </param>
	/// <param name='onFailure'>
	/// 失敗時コールバック。
	/// </param>
	public override void ShopDataList(Action<List<ShopData>> onSuccess, Action<ErrorData> onFailure) {
		// Works in two steps: the server list first, then a store lookup of its product IDs in
		// OnGetStoreItems.
		base.ShopDataList(onSuccess, onFailure);
		ShopServiceGenerated.New().ShopList(
				delegate(ShopListResponse response) {
					// Saved here because the store callback only receives store details, not the
					// server list.
					this.shopDataListTemp = response.shops;
					iabInterface.GetStoreItem(response.productIdSet, OnGetStoreItems, OnErrorGetStoreItems);
				},
				delegate(ErrorData error) {
					OnFailureShopDataList(error);
				}
			);
	}

	/// <summary>
	/// Fails the whole list if any SKU's upper-cased currency code differs from
	/// ACCEPTED_PRICE_CURRENCY_CODE. Otherwise it keeps the server items whose productIdentifier
	/// the store returned, in server order. For example, server A, B, C and store A, C give [A, C].
	/// An empty store result gives an empty list, which is still passed to the success callback.
	/// </summary>
	private void OnGetStoreItems(List<StoreItemDetailData> queriedSkus) {
		DebugScreen.Log(this.GetType().Name + "#OnGetStoreItems -in-");
		if (queriedSkus.Exists(sku => !sku.priceCurrencyCode.ToUpper().Equals(ACCEPTED_PRICE_CURRENCY_CODE))) {
			OnFailureShopDataList(new ErrorData(100001, "Google Walletの「拠点国」が\n「日本」となっていたないため、\n購入できません。", ErrorData.ActionType.ReturnTop));
			return;
		}
		// The set makes each membership check constant-time, and duplicate store IDs collapse into
		// one entry.
		var storeProductIds = new HashSet<string>();
		foreach (StoreItemDetailData storeItem in queriedSkus) {
			DebugScreen.Log("aStoreItemDetailData=" + storeItem.productId);
			storeProductIds.Add(storeItem.productId);
		}
		var availableShopDataList = new List<ShopData>();
		foreach (ShopData shopData in this.shopDataListTemp) {
			DebugScreen.Log("aShopData=" + shopData.productIdentifier);
			if (storeProductIds.Contains(shopData.productIdentifier)) {
				availableShopDataList.Add(shopData);
			}
		}
		OnSuccessShopDataList(availableShopDataList);
	}

	private void OnErrorGetStoreItems(string errorMessage) {
		DebugScreen.Log(this.GetType().Name + "#OnErrorGetStoreItems -in-");
		// The store's error message is not passed on. The failure callback receives null.
		OnFailureShopDataList(null);
	}

	/// <summary>
	/// 指定の商品を購入します。
	/// </summary>
	public override void Purchase(ShopData shopData, int heroId, Action onSuccess, Action onCancel, Action<ErrorData, bool> onFailure) {
		base.Purchase(shopData, heroId, onSuccess, onCancel, onFailure);
		// The already-owned callback only logs, so in that outcome the caller gets no success,
		// cancel or failure callback.
		iabInterface.RequestPurchase(shopData.productIdentifier, OnPurchased, OnCanceledPurchase, OnItemAlreadyOwned, OnErrorPurchased);
		retryCount = 3;
	}
	
	/// <summary>
	/// The receipt and signature are written to GachaAnimation before the server call, so an
	/// interrupted purchase leaves them for GachaResultRecovery.
	/// </summary>
	private void OnPurchased(PurchasedItemData purchasedItemData) {
		DebugScreen.Log(this.GetType().Name + "#OnPurchased -in-");
		GachaAnimation.isRestorePurchasedItem = true;
		GachaAnimation.nonFinishGachaReceipt = purchasedItemData.encodedReceipt;
		GachaAnimation.nonFinishGachaSignature = purchasedItemData.signature;
	
		ShopServiceGenerated.New().ShopPurchaseGooglePlay(purchasedItemData.encodedReceipt, purchasedItemData.signature, false,
				delegate(ShopPurchaseResponse response) {
					ConsumePurchased(purchasedItemData);
				},
				delegate(ErrorData error) {
					// Each retry repeats the whole method, including the GachaAnimation writes.
					// With retryCount at 3, up to four server calls are made before it gives up.
					if(retryCount > 0){
						--retryCount;
						OnPurchased(purchasedItemData);
					}
					else{
						// This is the give-up path. A receipt that IsClearReceipt accepts is
						// consumed through the restore callbacks, and the gacha data is reset.
						if(IsClearReceipt(error)){
							//所持しているトランザクションはサーバ上には存在しない不正なトランザクションであるとして消費する。
							ConsumeRestored(purchasedItemData);
							GachaAnimation.ResetGachaData();
							GachaAnimation.ResetGachaRecoveryData();
						}
						// The second argument is true for failures after the store purchase
						// succeeded (here and on consume failure), and false when the store
						// purchase itself failed.
						OnFailurePurchase(error, true);
					}
				}
			);
	}
	
	private void OnCanceledPurchase() {
		DebugScreen.Log(this.GetType().Name + "#OnCanceledPurchase -in-");
		OnCancelPurchase();
	}
	
	private void OnItemAlreadyOwned() {
		DebugScreen.Log(this.GetType().Name + "#OnItemAlreadyOwned -in-");
	}
	
	private void OnErrorPurchased(string errorMessage) {
		DebugScreen.Log(this.GetType().Name + "#OnErrorPurchased -in-");
		OnFailurePurchase(new ErrorData(errorMessage), false);
	}

	/// <summary>
	/// Runs only after the server has accepted the receipt. A successful consume is what reports
	/// OnSuccessPurchase.
	/// </summary>
	private void ConsumePurchased(PurchasedItemData data) {
		DebugScreen.Log(this.GetType().Name + "#ConsumePurchased -in-");
		iabInterface.ConsumePurchased(data, OnPurchaseConsumed, OnPurchaseErrorConsumed);
	}
	
	private void OnPurchaseConsumed(PurchasedItemData purchasedItemData) {
		DebugScreen.Log(this.GetType().Name + "#OnPurchaseConsumed -in-");
		OnSuccessPurchase();
	}
	
	private void OnPurchaseErrorConsumed(string errorMessage) {
		DebugScreen.Log(this.GetType().Name + "#OnPurchaseErrorConsumed -in-");
		OnFailurePurchase(new ErrorData(errorMessage), true);
	}
}
