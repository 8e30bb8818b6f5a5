/*
 * A window lets the player choose which quests to reserve notifications for, per droppable hero
 * material of one equipment item and material number. The choice is stored in
 * LocalNotificationHelper's ope reservation cache. UpdateDisplay reads the cache entry matching
 * the item id and material number, builds a toggle row for each reservable quest that can drop
 * each material hero, and fills the reserve counts. OK saves through SetNotification unless
 * nothing was edited, and Reset clears every toggle and then saves. Both chain follow-up dialogs
 * onto onCloseComplete so they open only after Close.
 */
using Niku.Models.Data;
using UnityEngine;
using System.Collections.Generic;

public class OpeReserveWindowScene : AwakingReserveWindowScene
{
    private const string opeHeadTextFormat = "オペ素材が獲得できるバトルを予約します。\n予約されたバトルは繰り返し通知が送られます。";
    private const string opeHeadTextFormat2 = "オペ素材が獲得できるバトルを予約中です。\n予約されたバトルは繰り返し通知が送られます。";
    private const string opeTitleFormat = "オペ素材予約";
    private const string opeTitleFormat2 = "オペ素材予約中";

    public class SceneParams : WindowSceneRoot.SceneParamsBase
    {
        public EquipmentData itemData;
        public int materialNumber;
        public System.Action onOk = null;
    }
    private SceneParams sceneParams
    {
        get { return (SceneParams)_sceneParamsBase; }
        set { _sceneParamsBase = value; }
    }

    /// <summary>
    /// isEdited starts false on every open. UpdateDisplay may set it to true when it pre-checks
    /// every row.
    /// </summary>
    public override void InitWithParam(object sceneParams)
    {
        this.sceneParams = (SceneParams)sceneParams;

        isEdited = false;

        UpdateDisplay();
    }

    protected override void BackKeyAction()
    {
        // Clearing onCloseComplete makes the back key close without running the caller's close
        // callback or any chained dialog.
        sceneParams.onCloseComplete = null;
        Close();
    }

    void UpdateDisplay()
    {
        EquipmentData itemData = sceneParams.itemData;

        listItems.Clear();
        listContainer.Clear();

        // Cache entries are keyed by id_1 (equipment id) and id_2 (material number), both compared
        // as strings. Only the first matching entry is read before the loop breaks.
        List<LocalNotificationHelper.HeroReserveNotifData> cachedReserveNotifs = LocalNotificationHelper.opeCachedHeroReserveNotification;

        List<int> cachedLists = new List<int>();
        int ownReserveCount = 0;
        for (int i = 0; i < cachedReserveNotifs.Count; i++)
        {
            if (cachedReserveNotifs[i].id_1 == itemData.id.ToString() && cachedReserveNotifs[i].id_2 == sceneParams.materialNumber.ToString())
            {
                for(int j = 0; j < cachedReserveNotifs[i].questsList.Count; j++)
                {
                    cachedLists.Add(cachedReserveNotifs[i].questsList[j].materialIndex);
                    // Sums quest ids across the entry's material lists. For example, lists holding
                    // 2 and 3 quests give 5.
                    ownReserveCount += cachedReserveNotifs[i].questsList[j].questIds.Count;
                }
                break;
            }
        }

        // The window counts as already reserved when the matching entry has at least one material
        // list.
        isReserved = cachedLists.Count > 0;
        resetLabel.text = isReserved ? "解除する" : "キャンセル";

        bool isTicketQuest = false;

        List<EquipmentMaterialData> materialDataList = EquipmentMaterialData.GetDataListByEquipmentIdAndMaterialNumber(itemData.id, sceneParams.materialNumber);
        List<QuestData> questDataList = QuestData.GetDataList();

        for (int i = 0; i < materialDataList.Count; i++)
        {
            HeroData heroData = HeroData.GetDataById(materialDataList[i].heroId);
            int droppableHeroId = materialDataList[i].heroId;
            //入手できそうなクエストクエリを絞る
            List<QuestData> filteredQuestItems = questDataList.FindAll(aData =>
                (aData.ContainsDroppableId(droppableHeroId) && !aData.isUnreservable));

            // Saved reservations are matched by this position in materialDataList, not by hero id.
            int materialIndex = i;//virutal index

            for (int j = 0; j < filteredQuestItems.Count; j++)
            {
                // A row starts checked only if this item and material number's cache entry has a
                // list with this materialIndex that contains the quest id. Exists evaluates the
                // lambda immediately, so capturing j is read at its current value.
                bool tempToggleValue = cachedReserveNotifs.Exists(aNotif => aNotif.id_1 == itemData.id.ToString() && aNotif.id_2 == sceneParams.materialNumber.ToString() && aNotif.questsList.Exists(aQuest => aQuest.materialIndex == materialIndex && aQuest.questIds.Contains(filteredQuestItems[j].id)));

                var itemParam = new QuestReserveCheckListItem.ItemParameter
                {
                    heroData = heroData,
                    toggleValue = tempToggleValue,
                    questData = filteredQuestItems[j],
                    materialIndex = materialIndex,
                    onClick = OnClickListItem
                };

                var listItemParam = new ListItemParam(itemParam);

                var tempListItem = listContainer.Add<QuestReserveCheckListItem>(listItemParam);
                listItems.Add(tempListItem);

                // One ticket quest anywhere in the list is enough to add the ticket warning to the
                // header.
                if (filteredQuestItems[j].isTicketQuest)
                {
                    isTicketQuest = true;
                }
            }
        }

        // When no row is pre-checked, every row is checked and isEdited is set, so pressing OK
        // saves that default selection without any tapping.
        if (!listItems.Exists(anItem => anItem.toggle))
        {
            isEdited = true;
            for (int i = 0; i < listItems.Count; i++)
            {
                listItems[i].toggle = true;
            }
        }

        titleLabel.text = isReserved ? opeTitleFormat2 : opeTitleFormat;
        headDescriptionLabel.text = isReserved ? opeHeadTextFormat2 : opeHeadTextFormat;
        if (isTicketQuest){
            headDescriptionLabel.text = string.Format("{0}\n{1}", headDescriptionLabel.text, ticketWarningFormat);
        }

        // The background is 615 high when more than one row is shown and 515 otherwise.
        bgSprite.height = listItems.Count > 1 ? 615 : 515;

        // Subtracting ownReserveCount leaves only reservations held elsewhere. With 12 booked in
        // total and 5 here, it is 7.
        otherReserveCount = LocalNotificationHelper.totalHeroBookingNotif - ownReserveCount;

        UpdateReserveCount();
    }

    private void ShowReserveSuccessDialog()
    {
        string itemName = sceneParams.itemData.name;

        string title = "オペ素材予約完了";
        string body = string.Format("{0} の\n素材予約が完了しました。\n\n[FFCC00FF]※最終ログインから２日経過すると、\nバトル通知が届きません。\n", itemName);
        string body2 = "[FFCC00FF]※注意※\n1)素材予約バトル数はオペ予約数も含まれます。\n2)30バトル超えて予約は出来ません。";

        OpeReserveClearWindowScene.Open(title, body, body2, string.Empty,
            NGUIText.Alignment.Left, new Button.Params("OK"));
    }

    private void ShowReserveOverCountDialog()
    {
        string title = "注意";
        string body = string.Format("予約上限に達しています。\n\n[FFCC00FF]＊素材予約は{0}バトル分までしか設定する\nことができません。\n選択した超人の予約を行う場合は、\n他の予約を解除してください。", maxReserve);

        bool isBackToReserveWindow = false;
        System.Action closeAction = () => {
            if (isBackToReserveWindow)
            {
                SceneRoot.sceneManager.JumpPageSceneWithSlideFade<ReservePageScene>();
            }
        };

        // Only the second button sets isBackToReserveWindow, so closeAction jumps to
        // ReservePageScene only when that button was chosen.
        DynamicMessageWindowScene.Open(title, body, new Button.Params("戻る"), new Button.Params("予約一覧画面", () => isBackToReserveWindow = true), null, closeAction);
    }

    /// <summary>
    /// Packs the arguments into SceneParams and adds this window through the scene manager.
    /// </summary>
    public static void Open(EquipmentData itemData, int materialNumber, System.Action onOk = null, System.Action onCloseComplete = null, bool isDelayButtonEvent = false)
    {
        SceneParams sceneParams = new SceneParams();
        sceneParams.itemData = itemData;
        sceneParams.materialNumber = materialNumber;
        sceneParams.onOk = onOk;
        sceneParams.onCloseComplete = onCloseComplete;
        sceneParams.isDelayButtonEvent = isDelayButtonEvent;
        SceneRoot.sceneManager.AddScene<OpeReserveWindowScene>(null, sceneParams);
    }

    public void OnClickOkButton()
    {
        // An untouched window closes without saving or showing a dialog.
        if (!isEdited)
        {
            Close();
            return;
        }

        // A total exactly equal to maxReserve is allowed. Above it nothing is saved: the caller's
        // close callback runs first, then onOk, then the over-limit dialog, all after the window
        // closes.
        if (currentReserve > maxReserve)//予約し過ぎ
        {
            System.Action closeAction = sceneParams.onCloseComplete;
            sceneParams.onCloseComplete = () =>
            {
                closeAction.Call();
                sceneParams.onOk.Call();
                ShowReserveOverCountDialog();
            };
            Close();
            return;
        }

        //予約
        SetNotification();

        // The success dialog is chained only if at least one row is still checked. Saving an empty
        // selection just closes.
        if (listItems.Exists(anItem => anItem.toggle))
        {
            System.Action closeAction = sceneParams.onCloseComplete;
            sceneParams.onCloseComplete = () =>
            {
                closeAction.Call();
                sceneParams.onOk.Call();
                ShowReserveSuccessDialog();
            };
        }
        Close();
    }

    /// <summary>
    /// Unchecks every row and then saves through SetNotification.
    /// </summary>
    public void OnClickResetButton()
    {
        for (int i = 0; i < listItems.Count; i++)
        {
            listItems[i].toggle = false;
        }

        SetNotification();

        // The "all cleared" confirmation is chained only when the window opened with an existing
        // reservation.
        if (isReserved)
        {
            System.Action closeAction = sceneParams.onCloseComplete;
            sceneParams.onCloseComplete = () =>
            {
                closeAction.Call();
                DynamicMessageWindowScene.Open("確認", "\n対象の予約バトルがすべて解除されました。\n", new Button.Params("OK"));
            };
        }
        Close();
    }

    /// <summary>
    /// Converts the base class's toggleMap into per-material quest lists. It then replaces, removes
    /// or inserts the cache entry for this item and material number, and assigns the list back to
    /// the helper's property.
    /// </summary>
    void SetNotification()
    {
        var virtualMaterialIndexList = new List<LocalNotificationHelper.NotificationQuestLists>();

        foreach (ToggleMaping map in toggleMap)
        {
            LocalNotificationHelper.NotificationQuestLists tempMatList = new LocalNotificationHelper.NotificationQuestLists();
            tempMatList.materialIndex = map.materialIndex;//virtual
            tempMatList.questIds = map.questIds;
            virtualMaterialIndexList.Add(tempMatList);
        }

        List<LocalNotificationHelper.HeroReserveNotifData> cachedReserveNotifs = LocalNotificationHelper.opeCachedHeroReserveNotification;

        for (int i = 0; i < cachedReserveNotifs.Count; i++)
        {
            if (cachedReserveNotifs[i].id_1 == sceneParams.itemData.id.ToString() && cachedReserveNotifs[i].id_2 == sceneParams.materialNumber.ToString())
            {
                // Only the first matching entry is touched. An empty selection removes it, and the
                // immediate return means the indices shifted by RemoveAt are never visited.
                if (virtualMaterialIndexList.Count > 0)
                {
                    cachedReserveNotifs[i].questsList = virtualMaterialIndexList;
                }
                else
                {
                    cachedReserveNotifs.RemoveAt(i);
                }
                LocalNotificationHelper.opeCachedHeroReserveNotification = cachedReserveNotifs;
                return;
            }
        }

        // With no existing entry, a new Ope-type entry is inserted at the front only when
        // something is selected. An empty selection leaves the cache unchanged.
        if (virtualMaterialIndexList.Count > 0)
        {
            cachedReserveNotifs.Insert(0, new LocalNotificationHelper.HeroReserveNotifData(sceneParams.itemData.id.ToString(), sceneParams.materialNumber.ToString(), virtualMaterialIndexList, LocalNotificationHelper.ReserveType.Ope));
            LocalNotificationHelper.opeCachedHeroReserveNotification = cachedReserveNotifs;
        }
    }
}
