/*
 * Lets the room host reorder four player rows by vertical dragging and shows other players' orders
 * as animated moves. Each row's slot (0 at the top to 3 at the bottom) is kept in
 * currentSortIndex, indexed by row, and each slot maps to a fixed local Y. A press on a row starts
 * a drag, Update swaps slots as the row passes a neighbour, and a release snaps all rows and
 * reports the order through the callback given to InitParameters. RefreshCoopPlayerList fills the
 * rows from the session's player list once the room data matches it; otherwise it asks the session
 * for an update.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;



public class CoopPlayerSortController : MonoBehaviour
{
    public static bool isDebug = false;

    private const int coopPlayerHeroListMax = 2;

    [SerializeField] Transform topAnchoredGameObject;

    [SerializeField]
    private List<CoopPlayerListItem> listItems = new List<CoopPlayerListItem>();
    private List<int> currentSortIndex = new List<int>();
    private List<int> lastSortIndex = new List<int>();
    private int currentDragIndex = -1;
    /// <summary>
    /// Local Y of each slot, top to bottom; slot i sits at indexPosition[i], and a row's slot comes
    /// from currentSortIndex.
    /// </summary>
    private int[] indexPosition = { 180, 62, -56, -174 };
    private Action<List<int>> onChangeSortOrder;
    private float speed = 0.1f;

    private CoopPlayerListItem currentDragListItem;
    private float startListItemYPosition = 0f;
    private float lastDragY = 0f;
    private bool isRequestingPlayerInformation = false;

    /// <summary>
    /// Ratio of local units to screen pixels, set in InitParameters; 1 until then.
    /// </summary>
    private float screenSize = 1f;

    private CoopSession coopSession
    {
        get { return SectionDataManager.instance.battleSectionData.coopSession; }
    }

    private bool isCanDrag
    {
        // Only the host can drag, and only while the sort setting is enabled.
        get { return (isCoopSortEnable && isHost); }
    }

    private bool isHost
    {
        get { return SectionDataManager.instance.battleSectionData.isHost; }
    }

    private List<CoopPlayerListItem> sortedListItem
    {
        get
        {
            List<CoopPlayerListItem> playerItems = new List<CoopPlayerListItem>();
            for (int index = 0; index < listItems.Count; index++) {
                playerItems.Add(listItems[currentSortIndex[index]]);
            }
            return playerItems;
        }
    }

    const float sortMinDistance = 50f;

    bool isCoopSortEnable { get { return Niku.Models.Data.BattleValueData.coopSortEnable; } }

    /// <summary>
    /// Stored on the session so it outlives this component; reads false and ignores writes when
    /// there is no session.
    /// </summary>
    public bool isDragged
    {
        get
        {
            if (coopSession != null)
                return coopSession.isDragged;
            else
                return false;
        }
        set
        {
            if (coopSession != null)
                coopSession.isDragged = value;
        }
    }

    /// <summary>
    /// Must run before any drag is released, because OnReleaseDrag calls onChangeSortOrder.
    /// Example: with the anchor at local Y 640 and a 1920 px screen, screenSize is 1280/1920 ≈
    /// 0.667, so a 90 px pointer move shifts a row by 60 units.
    /// </summary>
    public void InitParameters(Action<List<int>> onChangeSortOrder)
    {
        screenSize = (topAnchoredGameObject.transform.localPosition.y * 2)/Screen.height;
        this.onChangeSortOrder = onChangeSortOrder;

        for (int index = 0; index < listItems.Count; index++)
        {
            listItems[index].listIndex = index;
        }
    }

    /// <summary>
    /// Applies the room's stored order, which is copied so later in-place swaps do not change the
    /// room data. During a drag, the held row is moved to the row that now owns the slot the drag
    /// started from. The dragged row is left where the pointer holds it.
    /// </summary>
    public void InitListPositions()
    {
        List<int> sortOrder = coopSession.roomCustomProperties.sortOrder;

        if (currentDragListItem != null)
        {
            // lastSortIndex is the snapshot from OnStartDrag, so currentDragIndex must be valid
            // whenever currentDragListItem is set.
            int selectedDragItemIndex = sortOrder.FindIndex(i => i == lastSortIndex[currentDragIndex]);

            if (selectedDragItemIndex >= 0 && selectedDragItemIndex < 4)
            {
                SwapDragListItem(selectedDragItemIndex);
                lastSortIndex = new List<int>(sortOrder);
            }
        }

        currentSortIndex = new List<int>(sortOrder);
        for(int index = 0; index < listItems.Count; index++)
        {
            if (currentDragIndex != index)
            {
                listItems[index].transform.SetLocalPositionY(indexPosition[currentSortIndex[index]]);
            }
        }
    }

    /// <summary>
    /// With a single player, only your own row is shown. Otherwise each player gets two rows,
    /// filled hero 0 first and then hero 1, in order of room number, and filling stops at four
    /// rows. Example: players 1 and 3 fill rows 0 to 3 as p1h0, p3h0, p1h1 and p3h1.
    /// </summary>
    public void RefreshCoopPlayerList(Action onCoopHeroLongPress, Action onFailedRequestingInformation)
    {
        List<CoopPlayer> currentCoopPlayerList = coopSession.playerDeck.battlePlayers;
        if (currentCoopPlayerList.Count == 1)
        {
            ClearAllRoomList(onCoopHeroLongPress);
            return;
        }

        int listItemCount = listItems.Count;
        int count = 0;
        CoopSession.RoomCustomProperties roomCustomProperties = coopSession.roomCustomProperties;

        // A refresh that finds the data in sync clears this flag, so any pending request coroutine
        // will not report a failure.
        isRequestingPlayerInformation = false;

        if (!roomCustomProperties.IsSynchronized(currentCoopPlayerList))
        {
            isRequestingPlayerInformation = true;
            // Keeps at most one request coroutine running.
            StopAllCoroutines();
            StartCoroutine(CO_RequestingPlayerInformation(onFailedRequestingInformation));
            return;
        }
        
        for (int iHeroNo = 0; iHeroNo < coopPlayerHeroListMax; iHeroNo++)
        {
            for (int iRoomNo = 0; iRoomNo < listItemCount; iRoomNo++)
            {
                CoopSession.RoomCustomProperties.CustomPlayerData playerCustomData = roomCustomProperties.playersData.Find(
                                                (CoopSession.RoomCustomProperties.CustomPlayerData aPlayer) => { return (aPlayer.playerNumber == (iRoomNo + 1)); });

                if (playerCustomData == null)
                    continue;

                CoopPlayer coopPlayer = currentCoopPlayerList.Find(aPlayer => { return (aPlayer.photonId == playerCustomData.photonId); });
                int listIndex = iRoomNo + 1;
                listItems[count].SetCoopHero(coopPlayer, listIndex, iHeroNo, onCoopHeroLongPress, isCanDrag, OnPressEventListItems);
                count++;

                if (count >= 4)
                    return;
            }
        }
    }

    /// <summary>
    /// Passes the pressed state and the raised depth to another row while the drag continues.
    /// </summary>
    void SwapDragListItem(int targetIndex)
    {
        currentDragListItem.SetDepth(false);
        currentDragListItem.CancelPressAnimationEffect();
        currentDragListItem = listItems[targetIndex];
        currentDragIndex = targetIndex;
        currentDragListItem.SetDepth(true);
        currentDragListItem.SetToPressedSize();
    }

    /// <summary>
    /// Waits 1 s before asking for a fresh player list. It then gives the session 15 s more, and
    /// reports failure if no synced refresh has cleared the flag in that time.
    /// </summary>
    private IEnumerator CO_RequestingPlayerInformation(Action onFailedRequestingInformation)
    {
        yield return new WaitForSeconds(1f);
        if (isRequestingPlayerInformation && coopSession != null)
        {
            coopSession.SendUpdatePlayerListRequestEvent();
            yield return new WaitForSeconds(15f);
            if (isRequestingPlayerInformation)
            {
                onFailedRequestingInformation.Call();
            }
        }
    }

    /// <summary>
    /// Puts the local player in the top row as room number 1, hero 0, and clears the other rows.
    /// Any drag in progress is ended.
    /// </summary>
    void ClearAllRoomList(Action onCoopHeroLongPress)
    {
        listItems[0].SetCoopHero(coopSession.myPlayer, 1, 0, onCoopHeroLongPress, isCanDrag, OnPressEventListItems);

        for (int iLoop = 1; iLoop < listItems.Count; iLoop++)
            listItems[iLoop].ClearCoopHero();

        if (currentDragListItem != null)
        {
            currentDragListItem.CancelPressAnimationEffect();
            OnReleaseDrag();
        }
    }

    /// <summary>
    /// Keeps the given list object itself as the current order, so later swaps change that same
    /// list. It then tweens all four rows to their slots over speed seconds.
    /// </summary>
    public void SortWithAnimation(List<int> sortIndexs)
    {
        currentSortIndex = sortIndexs;

        for (int listIndex = 0; listIndex < 4; listIndex++)
        {
            HOTween.To(listItems[listIndex].transform, speed, new TweenParms().Prop("localPosition", new Vector3(0, indexPosition[sortIndexs[listIndex]])));
        }
    }

    #region Sort function
    /// <summary>
    /// The row follows the pointer's movement since the press, scaled by screenSize. A swap fires
    /// once the row comes within sortMinDistance of a neighbouring slot. Example: from slot 1 (Y
    /// 62), the row swaps down at Y ≤ -56+50 = -6 and swaps up at Y ≥ 180-50 = 130. The next frame
    /// reads the new slot.
    /// </summary>
    void Update()
    {
        if (currentDragListItem != null)
        {
            float dy = Input.mousePosition.y - lastDragY;
            float currentY = startListItemYPosition + dy * screenSize;
            int position = currentSortIndex[currentDragIndex];
            if (position == 0)
            {
                if (currentY <= (indexPosition[1] + sortMinDistance))
                {
                    SwapSortOrder(0);
                }
            }
            else if (position == 3)
            {
                if (currentY >= (indexPosition[2] - sortMinDistance))
                {
                    SwapSortOrder(2);
                }
            }
            else
            {
                if (currentY <= (indexPosition[position + 1] + sortMinDistance))
                {
                    SwapSortOrder(position);
                }
                else if (currentY >= (indexPosition[position - 1] - sortMinDistance))
                {
                    SwapSortOrder(position - 1);
                }
            }

            // Clamps the row between the top slot (180) and the bottom slot (-174).
            if (currentY > indexPosition[0])
            {
                currentY = indexPosition[0];
            }
            else if (currentY < indexPosition[3])
            {
                currentY = indexPosition[3];
            }
            currentDragListItem.transform.localPosition = new Vector3(0, currentY, 0);
        }
    }

    /// <summary>
    /// Swaps slots lowerIndex and lowerIndex+1 between the two rows that hold them. newSortIndex is
    /// the same list object, so the change is made in place.
    /// </summary>
    private void SwapSortOrder(int lowerIndex)
    {
        int position1 = lowerIndex;
        int position2 = lowerIndex + 1;
        List<int> newSortIndex = currentSortIndex;
        for(int i = 0;i < currentSortIndex.Count;i++)
        {
            if(currentSortIndex[i] == position1)
            {
                newSortIndex[i] = position2;
            }
            else if(currentSortIndex[i] == position2)
            {
                newSortIndex[i] = position1;
            }
        }
        currentSortIndex = newSortIndex;

        SortWithAnimation(currentSortIndex);
    }

    /// <summary>
    /// Records the row, its starting Y and the pointer's starting Y so Update can compute offsets.
    /// It also saves the order so InitListPositions can follow the row if the room order changes
    /// mid-drag.
    /// </summary>
    void OnStartDrag(int itemIndex)
    {
        currentDragIndex = itemIndex;
        currentDragListItem = listItems[itemIndex];
        startListItemYPosition = currentDragListItem.transform.localPosition.y;
        lastDragY = Input.mousePosition.y;
        lastSortIndex = new List<int>(currentSortIndex);
        currentDragListItem.SetDepth(true);
    }

    /// <summary>
    /// Flags the session as dragged once the order differs from the identity order 0,1,2,3; the
    /// flag is never cleared here. With a drag active, the rows snap to their slots and the order
    /// is reported.
    /// </summary>
    void OnReleaseDrag()
    {
        if (!isDragged)
            for (int index = 0; index < currentSortIndex.Count; index++)
                if (currentSortIndex[index] != index)
                {
                    isDragged = true;
                    break;
                }

        if (currentDragListItem != null)
        {
            currentDragListItem.SetDepth(false);
            currentDragIndex = -1;
            currentDragListItem = null;
            SortWithAnimation(currentSortIndex);
            onChangeSortOrder(currentSortIndex);
        }
        lastSortIndex.Clear();
        for (int index = 0; index < listItems.Count; index++)
            listItems[index].CancelPressAnimationEffect();
    }

    /// <summary>
    /// Handler given to each row: a press starts a drag and a release ends it.
    /// </summary>
    void OnPressEventListItems(int itemIndex, bool isDown)
    {
        if (!isDown)
        {
            OnReleaseDrag();
        }
        else
        {
            OnStartDrag(itemIndex);
        }
    }
    #endregion

    /// <summary>
    /// Stops a pending player-information request so it cannot report failure after the view is
    /// disabled.
    /// </summary>
    void OnDisable()
    {
        StopAllCoroutines();
    }
}
