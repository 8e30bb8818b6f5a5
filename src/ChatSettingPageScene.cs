/*
 * Runs the page where the player arranges speech lines into a fixed set of slots by picking one
 * entry and then a target. A scrolling list shows every owned line, marked with its slot number
 * when slotted and flagged as new until first touched. pickedPlayerBattleSerifData holds the
 * pending pick, with the Null record meaning nothing is picked; clicks from the slot row and from
 * the list are routed through SelectChatGridIcon and SelectChatListItem, which swap, replace or
 * toggle the pick. After every change SetPickedPlayerBattleSerifData redraws both the slot
 * highlights and each list row's slot number. When the page closes, the slot order is written back
 * as the saved setting.
 */
using System;
using System.Linq;
using Niku.Models.Data;
using UnityEngine;
using System.Collections.Generic;

public class ChatSettingPageScene : PageSceneRoot
{
    [SerializeField]
    private ChatEditPanel chatEditPanel;

    [SerializeField]
    private ListContainer chatListContainer;

    public override string pageCode
    {
        get
        {
            return "sti-c001";
        }
    }

    public override Type defaultGroupScene
    {
        get
        {
            return typeof(MyPageGroupScene);
        }
    }

    public override Type defaultTransitionSource
    {
        get
        {
            return typeof(OtherMenuPageScene);
        }
    }

    public override string pageTitle
    {
        get
        {
            return "セリフ設定";
        }
    }

    /// <summary>
    /// The Null record, checked with isNull, stands for "nothing picked".
    /// </summary>
    public PlayerBattleSerifData pickedPlayerBattleSerifData { get; private set; }

    public override void SlideIn(Action onComplete = null)
    {
        base.SlideIn(onComplete);
        // The list's vertical scroll bar is turned on only after the base slide-in has started and
        // turned off before the slide-out runs.
        this.chatListContainer.scrollView.verticalScrollBar.gameObject.SetActive(true);
    }

    public override void SlideOut(Action onComplete = null)
    {
        this.chatListContainer.scrollView.verticalScrollBar.gameObject.SetActive(false);
        base.SlideOut(onComplete);
    }

    public override void Awake()
    {
        base.Awake();
        // Start with no pick and wire the slot clicks once, before InitAsync fills the slots.
        this.pickedPlayerBattleSerifData = PlayerBattleSerifDataGenerated.Null;
        this.chatEditPanel.SetOnClickIcon(new Action<ChatGridIcon>(this.OnClickChatGridIcon));
    }

    public override void InitAsync(Action onComplete)
    {
        // The slots must be filled before SetUpList, because SetUpList asks the panel for each
        // line's slot number.
        this.chatEditPanel.SetPlayerBattleSerifData();
        this.SetUpList();
        // base.InitAsync, and with it onComplete, is deferred through the WaitForSkipFrame
        // coroutine with a count of 1.
        base.StartCoroutine(base.WaitForSkipFrame(delegate
        {
            base.InitAsync(onComplete);
        }, 1));
    }

    public override void TermAsync(Action onComplete)
    {
        PanelMissionHelper.RequestPanelMissionAchieve(21);
        var currentList = chatEditPanel.currentList;
        // The assignment expression stores the whole slot order as SettingBattleSerifIds and then
        // takes its first element as MainBattleSerifId, so the first slot becomes the main line;
        // this expects at least one slot.
        PlayerBattleSerifData.MainBattleSerifId
            = (PlayerBattleSerifData.SettingBattleSerifIds = currentList)[0];

        base.TermAsync(onComplete);
    }

    private void SetUpList()
    {
        List<int> settingBattleSerifIds = PlayerBattleSerifData.SettingBattleSerifIds;
        List<int> battleSerifUsedFlags = PlayerBattleSerifData.BattleSerifUsedFlags;
        this.chatListContainer.Clear();
        // Lists every owned line ordered by battleSerifId from highest to lowest, so ids 5, 3 and
        // 1 appear as 5, 3, 1; the list position i is also stored in the item's param and later
        // used to find the row again.
        List<PlayerBattleSerifData> list = Enumerable.ToList<PlayerBattleSerifData>(Enumerable.OrderByDescending<PlayerBattleSerifData, int>(PlayerBattleSerifData.GetDataList(), (PlayerBattleSerifData a) => a.battleSerifId));
        for (int i = 0; i < list.Count; i++)
        {
            PlayerBattleSerifData data = list[i];
            ListItemParam itemParam = new ListItemParam(data, new System.Action<ListItemParam>(this.OnClickChatButton), i, null);
            ChatListItem chatListItem = this.chatListContainer.Add<ChatListItem>(itemParam);
            // Slot membership here comes from the saved id list, while the slot number shown comes
            // from the panel's current icons.
            bool isInSlot = settingBattleSerifIds.Contains(data.battleSerifId);
            chatListItem.SetUsing(isInSlot, isInSlot ? this.chatEditPanel.GetIndex(data) : 0);
            // A line counts as new only if it has no used flag and is not already in a slot.
            bool isNew = !battleSerifUsedFlags.Contains(data.battleSerifId) && !isInSlot;
            chatListItem.SetNew(isNew);
        }
    }

    /// <summary>
    /// The single point for changing the pick: it stores the pick and refreshes both the slot row
    /// and the list, so callers never update either view on their own.
    /// </summary>
    private void SetPickedPlayerBattleSerifData(PlayerBattleSerifData pickedPlayerBattleSerifData)
    {
        this.pickedPlayerBattleSerifData = pickedPlayerBattleSerifData;
        this.chatEditPanel.SetPickedChatGridIcon(pickedPlayerBattleSerifData);
        this.SetPickedChatListItem(pickedPlayerBattleSerifData);
    }

    /// <summary>
    /// Besides moving the Picked highlight, this recomputes every row's slot number from the panel,
    /// which keeps the list correct after a swap or replacement in the slots.
    /// </summary>
    private void SetPickedChatListItem(PlayerBattleSerifData pickedPlayerBattleSerifData)
    {
        for (int i = 0; i < this.chatListContainer.Count; i++)
        {
            ChatListItem chatListItem = (ChatListItem)this.chatListContainer.GetItemAt(i);
            if (chatListItem.playerBattleSerifData.battleSerifId == pickedPlayerBattleSerifData.battleSerifId)
            {
                chatListItem.SetState(ChatListItem.State.Picked);
            }
            else
            {
                chatListItem.SetState(ChatListItem.State.Default);
            }
            PlayerBattleSerifData playerBattleSerifData = chatListItem.playerBattleSerifData;
            bool isInSlot = this.chatEditPanel.IsInList(playerBattleSerifData);
            chatListItem.SetUsing(isInSlot, isInSlot ? this.chatEditPanel.GetIndex(playerBattleSerifData) : 0);
        }
    }

    /// <summary>
    /// With no pick, a slot click picks that slot's line. If both the pick and the clicked line are
    /// in slots, clicking the same one again unpicks it, and clicking a different one swaps their
    /// lines. A pick from outside the slots replaces the clicked slot's line. Each change ends by
    /// clearing the pick.
    /// </summary>
    private void SelectChatGridIcon(ChatGridIcon selectedIcon)
    {
        if (this.pickedPlayerBattleSerifData.isNull)
        {
            this.SetPickedPlayerBattleSerifData(selectedIcon.playerBattleSerifData);
            return;
        }
        // リスト内 -> リスト内
        if (this.chatEditPanel.IsInList(this.pickedPlayerBattleSerifData) && this.chatEditPanel.IsInList(selectedIcon.playerBattleSerifData))
        {
            if (this.pickedPlayerBattleSerifData.battleSerifId == selectedIcon.playerBattleSerifData.battleSerifId)
            {
                this.SetPickedPlayerBattleSerifData(PlayerBattleSerifDataGenerated.Null);
            }
            else
            {
                // Capture the picked icon and the clicked slot's data before overwriting either
                // one, because once the first assignment runs the picked data would match the
                // clicked icon instead.
                ChatGridIcon iconFromPickedData = this.chatEditPanel.GetIcon(this.pickedPlayerBattleSerifData);
                PlayerBattleSerifData selectedData = selectedIcon.playerBattleSerifData;
                selectedIcon.SetPlayerBattleSerifData(this.pickedPlayerBattleSerifData);
                iconFromPickedData.SetPlayerBattleSerifData(selectedData);
                this.SetPickedPlayerBattleSerifData(PlayerBattleSerifDataGenerated.Null);
            }
            return;
        }
        if (!this.chatEditPanel.IsInList(this.pickedPlayerBattleSerifData) && this.chatEditPanel.IsInList(selectedIcon.playerBattleSerifData))
        {
            selectedIcon.SetPlayerBattleSerifData(this.pickedPlayerBattleSerifData);
            this.SetPickedPlayerBattleSerifData(PlayerBattleSerifDataGenerated.Null);
        }
    }

    /// <summary>
    /// With no pick, a list click picks that row. Between two lines outside the slots, clicking the
    /// same row unpicks it and clicking another moves the pick there. If the pick sits in a slot,
    /// the clicked outside line replaces it in that slot and the pick is cleared. Any other
    /// combination changes nothing.
    /// </summary>
    private void SelectChatListItem(ChatListItem selectedItem)
    {
        if (this.pickedPlayerBattleSerifData.isNull)
        {
            this.SetPickedPlayerBattleSerifData(selectedItem.playerBattleSerifData);
            return;
        }
        // リスト外 -> リスト外
        if (!this.chatEditPanel.IsInList(this.pickedPlayerBattleSerifData) && !this.chatEditPanel.IsInList(selectedItem.playerBattleSerifData))
        {
            if (this.pickedPlayerBattleSerifData.battleSerifId == selectedItem.playerBattleSerifData.battleSerifId)
            {
                this.SetPickedPlayerBattleSerifData(PlayerBattleSerifDataGenerated.Null);
            }
            else
            {
                this.SetPickedPlayerBattleSerifData(selectedItem.playerBattleSerifData);
            }
            return;
        }
        // リスト内 -> リスト外
        if (this.chatEditPanel.IsInList(this.pickedPlayerBattleSerifData) && !this.chatEditPanel.IsInList(selectedItem.playerBattleSerifData))
        {
            ChatGridIcon iconFromPickedData = this.chatEditPanel.GetIcon(this.pickedPlayerBattleSerifData);
            iconFromPickedData.SetPlayerBattleSerifData(selectedItem.playerBattleSerifData);
            this.SetPickedPlayerBattleSerifData(PlayerBattleSerifDataGenerated.Null);
        }
    }

    private void OnClickChatGridIcon(ChatGridIcon chatGridIcon)
    {
        this.SelectChatGridIcon(chatGridIcon);
    }

    public void OnClickChatButton(ListItemParam listItemParam)
    {
        PlayerBattleSerifData listItemPlayerBattleSerifData = (PlayerBattleSerifData)listItemParam.itemValue;
        // Rows whose line is already in a slot ignore clicks entirely, so they can neither be
        // picked from the list nor lose their new flag here.
        if (this.chatEditPanel.IsInList(listItemPlayerBattleSerifData))
        {
            return;
        }
        ChatListItem chatListItem = (ChatListItem)this.chatListContainer.GetItemAt(listItemParam.index);
        // The first click on a new line records the used flag and removes its badge before
        // selection runs, so the flag is set whether or not the click changes the pick.
        if (listItemPlayerBattleSerifData.isNew)
        {
            PlayerBattleSerifData.AddBattleSerifUsedFlag(listItemPlayerBattleSerifData.battleSerifId);
            chatListItem.SetNew(false);
        }
        this.SelectChatListItem(chatListItem);
    }
}
