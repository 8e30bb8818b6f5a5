/*
 * Lets a player browse and join co-op rooms. On init it searches sessions and lists only rooms
 * whose quest grade limit the player's colosseum grade meets. A click runs a limit check against
 * the battle deck before joining. A successful join stores the session and opens the room page; a
 * failed one shows a message whose release triggers a fresh search.
 */
using Niku.Models.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoopRoomListPageScene : PageSceneRoot
{
    [SerializeField]
    private UITexture bgTexture;

    [SerializeField]
    protected ListContainer listContainer;

    [SerializeField]
    private RoomPasswordPanel roomPasswordPanel;

    private List<RoomData> roomDataList = new List<RoomData>();

    /// <summary>
    /// Set from the clicked item before the limit check and read by SelectRoom.
    /// </summary>
    private RoomData selectedRoomData = new RoomData();

    public override string pageCode => "sob-a001";

    public override Type defaultGroupScene => typeof(BattleGroupScene);

    public override Type defaultTransitionSource => typeof(CoopDeckSelectPageScene);

    public override string pageTitle => "参加者募集";

    private BattleSectionData battleSectionData => SceneRoot.sectionDataManager.battleSectionData;

    public override void InitAsync(Action onComplete)
    {
        CallSearchCoopSessions();
        // Shows the room-tag state chosen on the deck select page.
        roomPasswordPanel.UpdateDisplay(battleSectionData.useRoomTagID, battleSectionData.roomTagID);
        base.InitAsync(onComplete);
    }

    public override void SlideIn(Action onComplete)
    {
        Vector3 direction = (isForward ? Vector3.right : Vector3.left);
        SlideIn(onComplete, direction);
    }

    public override void SlideOut(Action onComplete)
    {
        SlideOut(onComplete, Vector3.right);
    }

    private void CallSearchCoopSessions()
    {
        CoopSessionService.New().SearchCoopSessions(delegate(Metadata metadata, List<RoomData> coopSessionPreviewList)
        {
            // The reply can arrive after the page is destroyed or hidden; Unity's == treats
            // destroyed objects as null, so the result is then dropped.
            if (!(this == null) && !(base.gameObject == null) && base.gameObject.activeInHierarchy)
            {
                if (metadata.isSuccess)
                {
                    roomDataList = coopSessionPreviewList;
                    ReloadRoomListData();
                }
                else
                {
                    SystemMessageManager.OpenDialog(Localization.Get("connection_error_title"), Localization.Get("connection_error_message"), new Button.Params("OK", null, 0));
                }
            }
        });
    }

    private void ReloadRoomListData()
    {
        StartCoroutine(ReloadRoomListDataExec());
    }

    private IEnumerator ReloadRoomListDataExec()
    {
        // Clears first and waits a frame so old items are gone before new ones are added.
        listContainer.Clear();
        yield return YieldInstructionCache.WaitForEndOfFrame;
        for (int i = 0; i < roomDataList.Count; i++)
        {
            // A room is listed only if its quest's grade limit is at or below the player's grade;
            // a limit of 3 with player grade 2 hides it, and a limit of 2 shows it.
            if (roomDataList[i].questData.limitColiseumGradeId <= PlayerColiseumGradeData.GetPlayerColiseumGradeData().shougoGrade)
            {
                ListItemParam listItemParam = new ListItemParam(roomDataList[i], OnClickCoopRoomListItem);
                listContainer.Add<ListItemBase>(listItemParam);
            }
        }
        yield return YieldInstructionCache.WaitForEndOfFrame;
        // Runs a frame after adding, once the items are laid out.
        listContainer.ResetPosition();
        UIScrollView component = listContainer.GetComponent<UIScrollView>();
        // When the content does not need vertical scrolling, the scroll bar is pinned to 0 and
        // positions are refreshed.
        if (!component.shouldMoveVertically)
        {
            component.verticalScrollBar.value = 0f;
            component.UpdateScrollbars();
            component.UpdatePosition();
        }
    }

    private void SelectRoom()
    {
        battleSectionData.myCoopPlayer = SceneRoot.playerDataManager.CreateCoopPlayer(isHost: false);
        SceneRoot.loadingManager.ShowLoading();
        // Captured by the callback so the failure message opens at most once even if the callback
        // runs again.
        bool isFailed = false;
        CoopSessionService.New().JoinCoopSession(battleSectionData.myCoopPlayer, selectedRoomData, delegate(Metadata metadata, CoopSession joinedCoopSession)
        {
            SceneRoot.loadingManager.HideLoading();
            // A null metadata counts as a failure.
            if (metadata != null && metadata.isSuccess)
            {
                battleSectionData.coopSession = joinedCoopSession;
                battleSectionData.isMultiMode = true;
                battleSectionData.isHost = false;
                ChangePageSceneWithSlideFade<CoopRoomPageScene>();
            }
            else if (!isFailed && !(this == null) && !(base.gameObject == null))
            {
                isFailed = true;
                Debug.Log(base.name + "#JoinRoomFailed -in-");
                // Closing the message searches sessions again so the list is refreshed.
                Action releaseAction = CallSearchCoopSessions;
                MessageWindowScene.Open("このバトルに参加出来ませんでした", "他のバトルを選んでください。", new Button.Params("閉じる"), null, null, releaseAction);
            }
        });
    }

    public void OnClickCoopRoomListItem(ListItemParam listItemParam)
    {
        selectedRoomData = (RoomData)listItemParam.itemValue;
        // Joining happens only if the battle deck passes the limit check for the chosen room's
        // stage.
        BattleLimitCheckHelper.CheckLimit(battleSectionData.battleDeckData, selectedRoomData.stageData, delegate
        {
            SelectRoom();
        });
    }

    public void OnClickReloadButton()
    {
        Debug.Log(base.name + "#OnClickReloadButton -in-");
        // Searches again, replacing the list only on success.
        CallSearchCoopSessions();
    }
}
