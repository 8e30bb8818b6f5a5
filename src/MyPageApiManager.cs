/*
 * Keeps the latest mypage response and decides, on a ten-minute window, whether the mypage API
 * must be called again. Storing a response through SetMypageResposne also updates the timestamp,
 * hands loading messages, panel missions and the popup news id to other data holders, and raises
 * onUpdateMypageResponse. The shop badge properties combine the cached response with flags saved
 * through PlayerPrefsX. CallMypageIfNeeded does not store what the API returns, so the cache and
 * its timestamp change only through SetMypageResposne.
 */
using System;
using Beltelio.Util;
using Niku.Models.Data;
using Niku.Models.Data.Response;
using Niku.Service;
using Valtetec.Service;

/// <summary>
/// MypageApiで利用するデータ
/// </summary>
public class MyPageApiManager {


	public static MyPageApiManager instance {
		get {
			return SingletonContainer.GetInstance<MyPageApiManager>();
		}
	}
	public MyPageApiManager ()
	{
		mypageResponse = new MypageResponse ();
		// Starting at DateTime.MinValue makes isNeedCallMypageApi true until the first response is
		// stored.
		UnmarkMypageApiCalled ();
	}
	
	public event Action onUpdateMypageResponse;

	/// <summary> ワンタイム商品を見たか </summary>
	public bool oneTimeShopItemShown {
		get {
			return PlayerPrefsX.GetBool ("niku_one_time_shop_item_shown");
		}
		set {
			PlayerPrefsX.SetBoolAndSave ("niku_one_time_shop_item_shown", value);
		}
	}
	/// <summary> 新しいワンタイム商品があるか </summary>
	public bool hasNewOneTimeShopItem {
		get {
			// An unexpired one-time item counts as new only until oneTimeShopItemShown is set.
			return mypageResponse.isOneTimeShopExpired == false && oneTimeShopItemShown == false;
		}
	}

	public bool hasNewShopItem {
		get {
			if (mypageResponse.shopCampaignCycle == null) {
				return false;
			}
			// Any campaign id in the cycle not yet marked as seen is enough. For example, with
			// cycle [3, 5] and only 3 marked, this returns true.
			for (int i = 0; i < mypageResponse.shopCampaignCycle.Count; i++) {
				bool isNewShopItemShown = IsNewShopItemShown (mypageResponse.shopCampaignCycle [i]);
				if (isNewShopItemShown == false) {
					return true;
				}
			}
			return false;
		}
	}
	/// <summary> 一時キャンペーンをやっているか </summary>
	public bool hasCampaignShopItem {
		get {
			return mypageResponse.shopCampaignCycle != null && mypageResponse.shopCampaignCycle.Count > 0;
		}
	}

	/// <summary> ワンタイム商品が買えるか </summary>
	public bool canBuyOneTimeShopItem {
		get {
			return mypageResponse.isOneTimeShopExpired == false;
		}
	}

	public MypageResponse mypageResponse { get; private set; }

	/// <summary> Wiki で使用するお知らせ・ヘルプの最終更新日付 </summary>
	public static DateTime wikiUpdateTime {
		get {
			// When no date has been saved, year 1 is returned, so any real update time compares as
			// later.
			return PlayerPrefsX.GetDateTime ("niku_wiki_updated_at", new System.DateTime (1, 1, 1));
		}
		set {
			PlayerPrefsX.SetDateTimeAndSave ("niku_wiki_updated_at", value);
		}
	}

	public void CallMypageIfNeeded (Action onSuccess, Action<ErrorData> onFailure = null)
	{
		// The response callback below only forwards success. The response is not cached there.
		if (isNeedCallMypageApi) {
			MypageServiceGenerated.New ().Mypage (
				response => {
					onSuccess.Call ();
				}, error => {
					onFailure.Call (error);
				});
		} else {
			// While the cache is fresh, onSuccess runs at once without a network call.
			onSuccess.Invoke ();
		}
	}
	/// <summary> マイページをAPIから取得する必要があるかどうか </summary>
	public bool isNeedCallMypageApi {
		get {
			// For example, a response received at 12:00 makes this true only after 12:10.
			return DateTimeUtil.Now > lastMypageResponseReceived.Add (TimeSpan.FromMinutes (10));
		}
	}

	private System.DateTime lastMypageResponseReceived { get; set; }

	/// <summary> MypageResponseをApiManagerとMasterDataManagerに記録する</summary>
	public void SetMypageResposne (MypageResponse mypageResponse)
	{
		this.mypageResponse = mypageResponse;
		// Restarts the ten-minute window used by isNeedCallMypageApi.
		lastMypageResponseReceived = DateTimeUtil.Now;
		LoadingMessageData.messagesData = mypageResponse.loadingMessages;
		PlayerPanelMissionData.PutDataList (mypageResponse.playerPanelMissions);

		NewsData.forcedNewsId = mypageResponse.popupNewsId;

		// Clearing the seen flag on expiry lets the next one-time item show as new.
		if (mypageResponse.isOneTimeShopExpired) {
			oneTimeShopItemShown = false;
		}
		// Subscribers run after every cached field above has been replaced.
		onUpdateMypageResponse.Call ();
	}

	/// <summary> 指定ショップのキャンペーンを見たか </summary>
	public bool IsNewShopItemShown (int campaignId)
	{
		// The key includes the campaign id, so each campaign's seen state is stored separately.
		return PlayerPrefsX.GetBool (string.Format ("new_shop_item_shown_{0}", campaignId));
	}

	/// <summary> ショップのキャンペーンを見たとする </summary>
	public void UpdateNewShopItemData ()
	{
		if (mypageResponse.shopCampaignCycle == null)
			return;
		// Marks every campaign in the current cycle as seen, so hasNewShopItem stays false until
		// an unseen id arrives.
		for (int i = 0; i < mypageResponse.shopCampaignCycle.Count; i++) {
			PlayerPrefsX.SetBoolAndSave (string.Format ("new_shop_item_shown_{0}", mypageResponse.shopCampaignCycle [i]), true);
		}
	}

	/// <summary> MypageApiを呼ぶタイミングを変える</summary>
	public void UnmarkMypageApiCalled ()
	{
		// Forces the next CallMypageIfNeeded to hit the API.
		lastMypageResponseReceived = DateTime.MinValue;
	}
}
