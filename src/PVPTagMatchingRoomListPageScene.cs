/*
 * Page that lists open tag-match rooms and lets the player join one. InitAsync applies any
 * matching-cancel penalty, requests the room list for the current room tag, and shows that tag in
 * the password panel. The response replaces roomDataList, and the list is rebuilt in a coroutine.
 * Clicking a row stores that room and asks the session service to join it. On success the game
 * moves to the tag match page; otherwise an error message appears, and closing it reloads the
 * list.
 */
using System.Collections;
using System.Collections.Generic;
using Niku.Models.Data;
using Niku.Models.Data.Response;
using Niku.Service;
using UnityEngine;

public class PVPTagMatchingRoomListPageScene : PageSceneRoot
{
	private PVPSectionData pvpSectionData
	{
		get
		{
			return SceneRoot.sectionDataManager.pvpSectionData;
		}
	}

	public override string pageCode
	{
		get
		{
			return string.Empty;
		}
	}

	public override System.Type defaultGroupScene
	{
		get
		{
			return typeof(BattleGroupScene);
		}
	}

	public override System.Type defaultTransitionSource
	{
		get
		{
			return typeof(PVPMenuPageScene);
		}
	}

	public override string pageTitle
	{
		get
		{
			return "募集部屋";
		}
	}

	[SerializeField]
	private UITexture bgTexture;

	[SerializeField]
	protected ListContainer listContainer;

	[SerializeField]
	private RoomPasswordPanel roomPasswordPanel;

	private List<ColiseumTagRoomData> roomDataList = new List<ColiseumTagRoomData>();

	/// <summary>
	/// Non-null placeholder until a row is clicked.
	/// </summary>
	private ColiseumTagRoomData selectedRoomData = new ColiseumTagRoomData();

	public override void InitAsync(System.Action onComplete)
	{
		PVPMatchingCancelHelper.CheckAndCallMatchingCancelPenalty();
		CallSearchTagMatchingRoom();
		roomPasswordPanel.UpdateDisplay(SceneRoot.roomTagManager.coliseumUseRoomTag, SceneRoot.roomTagManager.coliseumRoomTagId);
		base.InitAsync(onComplete);
	}

	private void CallSearchTagMatchingRoom()
	{
		ColiseumServiceGenerated.New().ColiseumTagRoomList(SceneRoot.roomTagManager.coliseumRoomTagId, delegate(ColiseumTagRoomListResponse onSuccesResponse)
		{
			// The response replaces the stored list; on failure only a connection error is shown,
			// and the previous list stays.
			roomDataList = onSuccesResponse.rooms;
			ReloadRoomListData();
		}, delegate(ErrorData onFailedResponse)
		{
			SystemMessageManager.OpenDialog(Localization.Get("connection_error_title"), Localization.Get("connection_error_message"), new Button.Params("OK"));
		});
	}

	private void ReloadRoomListData()
	{
		StartCoroutine(ReloadRoomListDataExec());
	}

	private IEnumerator ReloadRoomListDataExec()
	{
		listContainer.Clear();
		// Frame waits separate clearing the list, adding rows, and resetting the position.
		yield return YieldInstructionCache.WaitForEndOfFrame;
		for (int i = 0; i < roomDataList.Count; i++)
		{
			ListItemParam listItemParam = new ListItemParam(roomDataList[i], OnClickTagMatchingRoomListItem);
			listContainer.Add<PVPTagMatchingRoomListItem>(listItemParam);
		}
		yield return YieldInstructionCache.WaitForEndOfFrame;
		listContainer.ResetPosition();
		UIScrollView sv = listContainer.GetComponent<UIScrollView>();
		// When the content fits without vertical scrolling, the scroll bar value is reset to 0 and
		// the view is synced again.
		if (!sv.shouldMoveVertically)
		{
			sv.verticalScrollBar.value = 0f;
			sv.UpdateScrollbars();
			sv.UpdatePosition();
		}
	}

	private void SelectRoom()
	{
		// The loading indicator stays up until the join callback, whatever the outcome.
		SceneRoot.loadingManager.ShowLoading();
		PvpSessionService.New().JoinPasswordedTagMatchingRoom(SceneRoot.playerDataManager.CreatePVPPlayer(), selectedRoomData, delegate(Metadata metadata, PvpSession joinedOrCreatedPvpSession)
		{
			SceneRoot.loadingManager.HideLoading();
			if (metadata.isSuccess)
			{
				pvpSectionData.pvpSession = joinedOrCreatedPvpSession;
				// The joined session is stored on the shared PvP section data and marked as a tag
				// match before the page changes.
				pvpSectionData.pvpSession.sessionState = PvpSession.SessionStates.TagMatch;
				BattleLogger.WriteLog("JoinPVPSession Service - Passworded : Success");
				ChangePageSceneWithSlideFade<PVPTagMatchPageScene>();
			}
			else
			{
				Debug.Log(base.name + "#JoinRoomFailed -in-");
				// Closing the error message requests the room list again, so the list reflects the
				// rooms currently available.
				System.Action callback = CallSearchTagMatchingRoom;
				MessageWindowScene.Open("エラー", "このルームに参加出来ませんでした", new Button.Params("閉じる"), null, null, callback);
			}
		});
	}

	public void OnClickTagMatchingRoomListItem(ListItemParam listItemParam)
	{
		selectedRoomData = (ColiseumTagRoomData)listItemParam.itemValue;
		SelectRoom();
	}

	public void OnClickReloadButton()
	{
		Debug.Log(base.name + "#OnClickReloadButton -in-");
		CallSearchTagMatchingRoom();
	}
}
