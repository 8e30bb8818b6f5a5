using System;
using System.Collections.Generic;
using Niku.Models.Data;
using Niku.Service;
using Niku.Models.Data.Response;
using Valtetec.Service;

/// <summary>
/// ダミーデータを生成するPurchaseManagerクラス
/// </summary>
public class DummyPurchaseManager : PurchaseManager {
	public DummyPurchaseManager() : base() {}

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
		// Reports restore success at once, with no store query.
		OnSuccessRestore();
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
		base.ShopDataList(onSuccess, onFailure);
		// Only a success callback is passed, so a failed shop list reaches neither onSuccess nor
		// onFailure.
		ShopServiceGenerated.New().ShopList(
				delegate(ShopListResponse response) {
					OnSuccessShopDataList(response.shops);
				}
			);
	}

	/// <summary>
	/// 指定の商品を購入します。
	/// </summary>
	/// <param name='shopData'>
	/// 購入する商品
	/// </param>
	/// <param name='onSuccess'>
	/// 成功時コールバック
	/// </param>
	/// <param name='onCancel'>
	/// 購入キャンセル時コールバック
	/// </param>
	/// <param name='onFailure'>
	/// 失敗時コールバック。失敗理由と、アクションが返却されます。
	/// </param>
	public override void Purchase(ShopData shopData, int heroId, Action onSuccess, Action onCancel, Action<ErrorData, bool> onFailure) {
		base.Purchase(shopData, heroId, onSuccess, onCancel, onFailure);
		// Sends the fixed receipt "receipt" with the flag false, then reports the server's result.
		ShopServiceGenerated.New().ShopPurchaseAppStore("receipt", false,
				delegate(ShopPurchaseResponse response) {
					OnSuccessPurchase();
				},
				delegate(ErrorData error) {
					OnFailurePurchase(error, false);
				}
			);
	}
}
