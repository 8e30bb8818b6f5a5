using System;
using System.Collections.Generic;
using Niku.Models.Data;
using Niku.Models.Data.Response;
using Niku.Service;
using Valtetec.Service;

/// <summary>
/// The shop screens' way to the store: the monthly age question and the shop's age check before
/// the list, then each purchase checked and started on the server before the store is asked,
/// over PurchaseManager.
/// </summary>
public class ShopHelper
{
	public static ShopHelper Instance {
		get { return SingletonContainer.GetInstance<ShopHelper>(); }
	}

	/// <summary>Set by the shop menu for the set page it opens.</summary>
	public ShopData.ShopTypes currentShopType { get; set; }

	/// <summary>The last purchase's result, kept by the shop service when the server grants it.</summary>
	public ShopPurchaseResponse shopPurchaseResponse { get; set; }

	public void InitShop (Action onFailure, Action<List<ShopData>> onSuccess, Action<ErrorData> onApiFailure) {
		InitShop (ShopData.ShopTypes.BeginnerSet, onFailure, onSuccess, onApiFailure);
	}

	/// <summary>
	/// Asks the age range once a month (backing out of it calls onFailure), checks the shop type
	/// against it on the server, then gets the items the store sells.
	/// </summary>
	public void InitShop (ShopData.ShopTypes shopType, Action onFailure, Action<List<ShopData>> onSuccess, Action<ErrorData> onApiFailure) {
		Action checkAndList = () => {
			ShopServiceGenerated.New ().ShopAge ((int)shopType,
				response => GetShopDataList (onSuccess, onApiFailure),
				error => onApiFailure.Call (error));
		};
		if (PlayerShopPresentAgeData.IsOnSameMonth (PlayerShopPresentAgeData.lastPopUpMonth)) {
			checkAndList ();
			return;
		}
		AgeVerificationWindowScene.Open (selectedAgeText => {
			if (selectedAgeText == AgeVerificationWindowScene.TextBack) {
				onFailure.Call ();
				return;
			}
			UpdateAge (selectedAgeText, (int)ShopService.AgeVerificationType.ShopPopUp, checkAndList, onApiFailure);
		});
	}

	public void GetShopDataList (Action<List<ShopData>> onSuccess, Action<ErrorData> onFailure) {
		PurchaseManager.instance.ShopDataList (onSuccess, onFailure);
	}

	public void UpdateAge (string range, int type, Action onSuccess, Action<ErrorData> onFailure) {
		ShopServiceGenerated.New ().ShopUpdateAge (range, type,
			response => {
				PlayerShopPresentAgeData.PutPlayerShopPresentAgeData (response.shopPresentAge);
				onSuccess.Call ();
			},
			error => onFailure.Call (error));
	}

	/// <summary>
	/// Checks and starts the purchase on the server, then asks the store. onSuccess gets the
	/// server's grant; a failure of the server calls onFailure(true), a purchase that the store
	/// does not complete is told to the player and then calls onFailure(false). A cancel keeps the
	/// page as it is.
	/// </summary>
	public void Purchase (ShopData shopData, Action<ShopPurchaseResponse> onSuccess, Action<bool> onFailure = null, int heroId = 0) {
		shopPurchaseResponse = null;
		ShopServiceGenerated.New ().ShopCheck (shopData.id,
			checkResponse => {
				ShopServiceGenerated.New ().ShopStart (shopData.id, heroId,
					startResponse => {
						PurchaseManager.instance.Purchase (shopData, heroId,
							() => onSuccess.Call (shopPurchaseResponse),
							null,
							(error, isApiError) => OnPurchaseFailed (isApiError, onFailure));
					},
					error => onFailure.Call (true));
			},
			error => onFailure.Call (true));
	}

	void OnPurchaseFailed (bool isApiError, Action<bool> onFailure) {
		if (isApiError) {
			onFailure.Call (true);
			return;
		}
		MessageWindowScene.Open ("購入エラー", "購入が完了しませんでした。",
			new Button.Params ("OK", () => onFailure.Call (false)));
	}
}
