/*
 * Shared in-app purchase flow whose store-specific work is done by a subclass; the instance getter
 * creates a GooglePlayPurchaseManager on first use. Restore, ShopDataList and Purchase each store
 * their callbacks and show the loading indicator, and the subclass later calls the matching
 * protected OnSuccess, OnFailure or OnCancel method, which hides loading and invokes the stored
 * callback. Only one set of callbacks is kept per operation, so a second call before the first
 * finishes replaces the first caller's callbacks. A persisted needsRestore flag records that a
 * receipt may still be pending.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Niku.Models.Data;
using Niku.Models.Data.Response;

public abstract class PurchaseManager {

	public const string ACCEPTED_PRICE_CURRENCY_CODE = "JPY";
	const string WindowOkButtonName = "OK";

	public static PurchaseManager _instance = null;
	public static PurchaseManager instance {
		get {
			if (_instance == null) {
				_instance = new GooglePlayPurchaseManager();
			}
			return _instance;
		}
	}

	public bool needsRestore {
		// Kept in PlayerPrefs, so the flag outlives the app session and a pending receipt is still
		// restored on a later launch.
		get { return PlayerPrefsX.GetBool("niku_needs_restore"); }
		set { PlayerPrefsX.SetBoolAndSave ("niku_needs_restore", value); }
	}

	public ShopPurchaseResponse shopPurchaseResponse { get; protected set; }

	/// <summary>
	/// The default reports success at once; subclasses can override it.
	/// </summary>
	public virtual void GachaResultRecovery (Action onSuccess, Action onFailed) {
		onSuccess.Call ();
	}

	public void RestoreIfNeeded (Action onSuccess, Action<ErrorData> onFailure=null) {
		shopPurchaseResponse = null;
		// Restore runs on the shared instance, which need not be this object; with nothing
		// pending, success is reported at once.
		if (needsRestore) {
			instance.Restore (() => {
				onSuccess.Call ();
			}, (ErrorData error) => {
				onFailure.Call(error);
			});
		}
		else {
			onSuccess.Call ();
		}
	}

	Action onSuccessRestore;
	Action<ErrorData> onFailureRestore;
	public virtual void Restore (Action onSuccess, Action<ErrorData> onFailure=null) {
		DebugScreen.Log(this.GetType().Name + "#Restore -in-");
		Beltelio.Singleton<LoadingManager>.Instance.ShowLoading();
		onSuccessRestore = onSuccess;
		onFailureRestore = onFailure;
	}
	
	protected void OnSuccessRestore () {
		DebugScreen.Log(this.GetType().Name + "#OnSuccessRestore -in-");
		// A completed restore means no receipt is left pending.
		needsRestore = false;
		Beltelio.Singleton<LoadingManager>.Instance.HideLoading();
		onSuccessRestore.Call();
	}
	
	protected void OnFailureRestore (ErrorData errorData) {
		DebugScreen.Log(this.GetType().Name + "#OnFailureRestore -in-");
		Beltelio.Singleton<LoadingManager>.Instance.HideLoading();
		onFailureRestore.Call(errorData);
	}

	Action<List<ShopData>> onSuccessShopDataList;
	Action<ErrorData> onFailureShopDataList;
	public virtual void ShopDataList (Action<List<ShopData>> onSuccess, Action<ErrorData> onFailure=null) {
		DebugScreen.Log(this.GetType().Name + "#ShopDataList -in-");
		Beltelio.Singleton<LoadingManager>.Instance.ShowLoading();
		onSuccessShopDataList = onSuccess;
		onFailureShopDataList = onFailure;
	}
	
	protected void OnSuccessShopDataList (List<ShopData> shopDataList) {
		DebugScreen.Log(this.GetType().Name + "#OnSuccessShopDataList -in-");
		Beltelio.Singleton<LoadingManager>.Instance.HideLoading();
		onSuccessShopDataList.Call(shopDataList);
	}
	
	protected void OnFailureShopDataList (ErrorData errorData) {
		DebugScreen.Log(this.GetType().Name + "#OnFailureShopDataList -in-");
		Beltelio.Singleton<LoadingManager>.Instance.HideLoading();
		onFailureShopDataList.Call(errorData);
	}


	/// <summary>
	/// True only for a DialogAlert error whose code is one of the five listed; any other action
	/// type or code gives false.
	/// </summary>
	protected bool IsClearReceipt (ErrorData error) {
		var isClear =
			false;
		if (error.actionType == Niku.Models.Data.ErrorData.ActionType.DialogAlert) {
			switch (error.errorCode) {
				case 100911:
				case 100913:
				case 100914:
				case 100915:
				case 101118:
					isClear =
						true;
					break;
			}
		}
		return isClear;
	}


	public void ShowRestoreSuccessWindow (ShopPurchaseResponse purchaseResponse, Action OnOk) {
		// OKボタンを追加してそいつを表示して、リストア成功したよ！
		var OkButton =
			new Button.Params(WindowOkButtonName /* ボタンの名前 */, () => {
				// Tapping OK runs OnOk first and only then writes the log line.
				OnOk.Call();
				DebugScreen.Log("<color=red>------------------------リストア処理でウィンドウを表示後、OKをおしたよ！------------------------</color>");
			}/* OnTap */);
		RestoreWindowScene.Open(purchaseResponse, true, OkButton);
	}

	Action onSuccessPurchase;
	Action onCancelPurchase;
	Action<ErrorData,bool> onFailurePurchase;
	public virtual void Purchase (ShopData shopData, int heroId, Action onSuccess, Action onCancel, Action<ErrorData, bool> onFailure=null) {
		DebugScreen.Log(this.GetType().Name + "#Purchase -in-");
		// The flag stays true if the flow ends in OnFailurePurchase, so RestoreIfNeeded will call
		// Restore later.
		needsRestore = true;	// ここまで来たならレシートは発行されているので
		Beltelio.Singleton<LoadingManager>.Instance.ShowLoading();
		onSuccessPurchase = onSuccess;
		onCancelPurchase = onCancel;
		onFailurePurchase = onFailure;
	}

	protected void OnSuccessPurchase () {
		DebugScreen.Log(this.GetType().Name + "#OnSuccessPurchase -in-");
		needsRestore = false;
		Beltelio.Singleton<LoadingManager>.Instance.HideLoading();

		onSuccessPurchase.Call();
	}

	protected void OnCancelPurchase () {
		DebugScreen.Log(this.GetType().Name + "#OnCancelPurchase -in-");
		needsRestore = false;	// ここまで来たならレシートは発行されていないので

		//ガチャロード系のフラグオフ
		ClearPurchaseFlags ();

		onCancelPurchase.Call();
	}

	protected void OnFailurePurchase (ErrorData errorData, bool isApiError=false) {
		DebugScreen.Log(this.GetType().Name + "#OnFailurePurchase -in-");
		//ガチャロード系のフラグオフ
		ClearPurchaseFlags ();
		// Unlike success and cancel, failure leaves needsRestore as it was, so a receipt from this
		// purchase is still restored later.
		onFailurePurchase.Call(errorData, isApiError);
	}

	protected void OnPurchaseDisabled (string dialogMessage, ErrorData errorData, bool isApiError=false) {
		DebugScreen.Log(this.GetType().Name + "#OnPurchaseDisabled -in-");
		//ガチャロード系のフラグオフ
		ClearPurchaseFlags ();

		var OkButton =
			new Button.Params(WindowOkButtonName, null);
		// Ends the purchase with a warning dialog whose OK button has no action; none of the
		// stored purchase callbacks is invoked.
		DynamicMessageWindowScene.Open ("注意", dialogMessage, OkButton);
	}

	/// <summary>
	/// Shared by the cancel, failure and disabled paths: hides loading and resets both gacha
	/// restore flags.
	/// </summary>
	private void ClearPurchaseFlags () {
		Beltelio.Singleton<LoadingManager> .Instance .HideLoading ();
		GachaAnimation.isRestoreBeginnersGacha = false;
		GachaAnimation.isRestorePremiumGacha = false;
	}
}
