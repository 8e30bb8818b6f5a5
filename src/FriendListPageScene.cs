/*
 * Friend list page. Its page data is static and survives page changes. On entry it fetches the
 * friend list from the server, or reuses the cached response when returning from a friend's detail
 * page. Each rebuild sets up the rows, updates the count, prunes and saves the shared
 * opened-friend codes, and restores the scroll position. Clicking a row records the friend as seen
 * and opens the detail page.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Beltelio;
using Niku.Models.Data.Response;
using Niku.Service;
using Niku.Models.Data;
using SocialServiceGenerated = Valtetec.Service.SocialServiceGenerated;

/// <summary>
/// フレンド一覧のページデータ
/// </summary>
public class FriendListPageData
{
	public FriendListResponse friendListResponse = new FriendListResponse();
	/// <summary>
	/// Non-null means a friend was opened from this page, so the next StartScene reuses the cached
	/// response.
	/// </summary>
	public PlayerHelperData selectedFriendData {get;set;}
}

/// <summary>
/// フレンド一覧シーン
/// </summary>
public class FriendListPageScene : AbstractOtherPlayerListPageScene 
{
	[SerializeField]
	private UILabel friendCountLabel;
	
	/// <summary>
	/// Static so the cache outlives the scene; FriendDetailPageScene removes entries from it.
	/// </summary>
	public static FriendListPageData friendListPageData = new FriendListPageData();
	private List<FriendData> friendDataList;
	
	public override string pageCode {
		get {
			return "fir-a001";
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
	
	public override SortFilteringMode sortFilteringMode {
		get {
			return SortFilteringMode.FriendList;
		}
	}
	
	public override string pageTitle {
		get {
			return "フレンド一覧";
		}
	}

	public override void SlideOut(System.Action onComplete = null)
	{
		// The scrollbar is hidden during the slide-out and shown again once the list is rebuilt.
		listContainer.scrollView.verticalScrollBar.gameObject.SetActive(false);	
		base.SlideOut(onComplete);
	}
	
	public override void InitAsync(Action onComplete)
	{
		// Every sort setting change rebuilds the rows.
		Singleton<SortModePanel>.Instance.SetOnChangeSortSetting(() => UpdateFriendListItem());
		base.InitAsync (onComplete);
	}
	
	public override void StartScene()
	{
		base.StartScene();
		
		if(friendListPageData.selectedFriendData == null) {
			// The whole page data is replaced so nothing from an earlier visit is kept.
			friendListPageData = new FriendListPageData();
		    listContainer.Clear();
			friendCountLabel.text = string.Empty;
			SocialServiceGenerated.New().FriendList((response) => {
				friendListPageData.friendListResponse = response;
				UpdateFriendListItem();
			});
		} else {
			UpdateFriendListItem();
			// Reset after reuse, so a later entry from elsewhere fetches again.
			friendListPageData.selectedFriendData = null;
		}
	}
	
	private void UpdateFriendListItem(Action onReloadFinish = null)
	{
		ListItemPoolContainer.instance.Clear();
		friendDataList = SetOtherPlayerListData(friendListPageData.friendListResponse.friends, OnClickFriendListItem);
		
		int friendCount = friendListPageData.friendListResponse.friends.Count;
		// Shown as count over capacity, e.g. "12 / 50".
		int friendCapacity = SceneRoot.playerDataManager.playerData.friendCapacity;
		friendCountLabel.text = string.Format("{0} / {1}", friendCount, friendCapacity);
		listContainer.scrollView.verticalScrollBar.gameObject.SetActive(true);
		
		
		if(FriendListItem.openedNewFriendFlags != null) {
			bool isChange = false;
			// The loop runs backwards so RemoveAt does not shift entries still to be checked. A
			// code is dropped when that friend is no longer listed or is no longer new.
			for(int i = FriendListItem.openedNewFriendFlags.Count - 1; i >= 0; i--) {
				bool isInclude = false; 
				foreach(var friendData in friendDataList) {
					if(FriendListItem.openedNewFriendFlags[i] == friendData.playerCode) {
						if(! friendData.isNew) {
							FriendListItem.openedNewFriendFlags.RemoveAt(i);
							isChange = true;
						}
						isInclude = true;
						break;
					}
				}
				if(! isInclude) {
					FriendListItem.openedNewFriendFlags.RemoveAt(i);
					isChange = true;
				}
			}
			
			// PlayerPrefs is written only when an entry was removed.
			if (isChange) {
				PlayerPrefsX.SetIntListAndSave("niku_opened_new_friend_flag", FriendListItem.openedNewFriendFlags);
			}
		}
		
		// The saved scroll position is restored after the coroutine's wait, once the rebuilt rows
		// exist.
		StartCoroutine(WaitForSkipFrame(() => {
			LoadScrollValue();
		}));
	}
	
	public void OnClickFriendListItem(ListItemParam param)
	{
		PlayerHelperData selectedFriendData = (PlayerHelperData)param.itemValue;
		friendListPageData.selectedFriendData = selectedFriendData;
		
		if(FriendListItem.openedNewFriendFlags != null) {
			foreach(var friendData in friendDataList) {
				// A code is recorded only if that friend is currently flagged new.
				if(friendData.isNew && friendData.playerCode == selectedFriendData.playerCode) {
					FriendListItem.openedNewFriendFlags.Add(selectedFriendData.playerCode);
					PlayerPrefsX.SetIntListAndSave("niku_opened_new_friend_flag", FriendListItem.openedNewFriendFlags);
					break;
				}
			}	
		}
		
		FriendDetailPageScene.targetPlayerData = friendListPageData.selectedFriendData;
		ChangePageSceneWithSlideFade<FriendDetailPageScene>();
	}
}
