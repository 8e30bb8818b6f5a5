/*
 * Pending friend request page. StartScene fetches the received requests and keeps the senders in a
 * local list. Every display is rebuilt from that list by a coroutine. Accepting or rejecting one
 * request calls the server, then removes that sender locally and rebuilds without fetching again.
 * Reject all asks for confirmation and clears the displayed rows on success.
 */
using Beltelio.Scene;
using System;
using System.Collections;
using System.Collections.Generic;
using Niku.Models.Data.Response;
using Niku.Service;
using Niku.Models.Data;
using SocialServiceGenerated = Valtetec.Service.SocialServiceGenerated;
using UnityEngine;

/// <summary>
/// フレンド申請一覧シーン
/// </summary>
public class FriendRequestListPageScene : AbstractOtherPlayerListPageScene 
{
	private ListItemParam selectedListItemParam;
	/// <summary>
	/// The data rows are rebuilt from; it holds the server's senders list itself, not a copy.
	/// </summary>
	private List<FriendData> friendDataList = new List<FriendData>();
	
	public override string pageCode {
		get {
			return "fsi-a001";
		}
	}
	
	public override Type defaultGroupScene {
		get {
			return typeof(FriendGroupScene);
		}
	}
		
	public override Type defaultTransitionSource {
		get {
			return typeof(FriendMenuPageScene);
		}
	}
	
	public override string pageTitle {
		get {
			return "承認待ち一覧";
		}
	}

	public override void SlideOut(System.Action onComplete = null)
	{
		listContainer.scrollView.verticalScrollBar.gameObject.SetActive(false);	
		base.SlideOut(onComplete);
	}

	/// <summary>
	/// All reloads, including those from the base class, go through the coroutine rebuild.
	/// </summary>
	protected override void ReloadPlayerListData(Action onReloadFinish = null)
	{
		StartCoroutine(UpdateDisplay(onReloadFinish));
	}
	
	public override void InitAsync (Action onComplete)
	{
		// Cleared before base initialization so rows from an earlier visit are not shown.
		listContainer.Clear();
		base.InitAsync (onComplete);
	}
	
	public override void StartScene()
	{
		base.StartScene();

		SocialServiceGenerated.New().FriendRecievedRequests((response) => {
			listContainer.scrollView.verticalScrollBar.gameObject.SetActive(true);
			SetFriendRequestData(response.senders, OnClickFriendRequestListItem);
		});
	}
	
	private IEnumerator UpdateDisplay(Action onReloadFinish = null)
	{
		listContainer.Clear();
		// Waits two frames after clearing before new rows are added.
		yield return TimeUtils.WaitForFrame(2);

		for(int i = 0; i < friendDataList.Count; i++) {
			// onClickListItem is the handler stored by SetFriendRequestData.
			ListItemParam listItemParam = new ListItemParam(friendDataList[i], onClickListItem);
			var listItem = listContainer.Add<ListItemBase>(listItemParam) as HelperListItem;
			listItem.SetSortParameter(friendListSortFilteringManager.sortParameter);
		}
		
		listContainer.PlayTextSlideAnimation();
		
	    // One more frame passes so the panel anchors and the scroll position apply to the new
	    // rows; the finish callback runs last.
	    yield return null;
		listContainer.panel.UpdateAnchors();
		LoadScrollValue();
		onReloadFinish.Call();
	}
	
	/// <summary>
	/// ヘルパーリストのデータを受け取る
	/// </summary>
	protected void SetFriendRequestData(List<FriendData> helperList, Action<ListItemParam> onClickListItem)
	{
		this.friendDataList = helperList;
		this.onClickListItem = onClickListItem;
		ReloadPlayerListData();	
	}
	
	/// <summary>
	/// フレンド申請の承認
	/// </summary>
	private void CallFriendRequestAccept(PlayerHelperData playerHelperData)
	{
		int playerCode = playerHelperData.id;
		SocialServiceGenerated.New().FriendRequestAccept(playerCode, (response) => {
			// On success the sender is removed locally by id and the rows are rebuilt, with no new
			// fetch.
			friendDataList.RemoveAll(aOtherPlayerData => aOtherPlayerData.id == playerHelperData.id);
			ReloadPlayerListData();
		});
	}
	
	/// <summary>
	/// フレンド申請の拒否
	/// </summary>
	private void CallFriendRequestReject(PlayerHelperData playerHelperData) 
	{
		int playerCode = playerHelperData.id;
		SocialServiceGenerated.New().FriendRequestReject(playerCode, (response) => {
			friendDataList.RemoveAll(aOtherPlayerData => aOtherPlayerData.id == playerHelperData.id);
			ReloadPlayerListData();
		});
	}
	
	private void CallFriendRequestAllReject()
	{
		SocialServiceGenerated.New().FriendRequestRejectAll((response) => {
			// On success only the displayed rows are cleared.
			listContainer.Clear();
		});
	}
	
	public void OnClickFriendRequestListItem(ListItemParam param)
	{
		Debug.Log(name + "#OnClickFriendRequestListItem -in-");
		selectedListItemParam = param;
		PlayerHelperData senderPlayerData = (PlayerHelperData)selectedListItemParam.itemValue;
		// Cancel closes the window; reject and accept each call the server for this sender.
		MessageWindowScene.Open(
			"フレンド承認", 
			"このプレイヤーを承認します。\nよろしいですか？",
			new Button.Params(Localization.Get("キャンセル")),
			new Button.Params(Localization.Get("拒否"), () => {
				CallFriendRequestReject(senderPlayerData);
			}),
			new Button.Params(Localization.Get("承認"), () => {
				CallFriendRequestAccept(senderPlayerData);
			})
		);
	}
		
	public void OnClickRejectAllButton() 
	{
		Debug.Log(name + "#OnClickRejectAllButton -in-");
		// Nothing opens when the list is empty; with 3 rows the message reads "3件のフレンド申請を拒否します…".
		if(listContainer.Count > 0) {
			string title = "フレンド申請の一括拒否";
			string message = string.Format("{0}件のフレンド申請を拒否します。\nよろしいですか？", listContainer.Count);
			MessageWindowScene.Open(title, message,
			new Button.Params(Localization.Get("キャンセル")),
			new Button.Params(Localization.Get("拒否する"), () => {
				CallFriendRequestAllReject();
			}));
		}
	}
}
