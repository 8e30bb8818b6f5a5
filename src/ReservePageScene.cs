/*
 * Reservation list page. UpdateDisplay clears the container, waits two frames, then builds rows
 * from the cached kakusei and ope hero reserve notifications and from the reserved event
 * schedules, each group under a separator with its count. The rows' booking toggles are the only
 * edit state: the clear button flips all of them, and OK, when isEdited is set, rebuilds the three
 * notification caches from the rows still on, resets local push notifications and redraws.
 * isEdited is set by row toggles and the clear button, cleared on each redraw, and makes the back
 * action ask before leaving.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Niku.Models.Data;
using UnityEngine;
using Beltelio;

public class ReservePageScene : PageSceneRoot
{
    #region public
    public override string pageCode
    {
        get
        {
            return "res-a001";
        }
    }
    public override System.Type defaultGroupScene
    {
        get
        {
            return typeof(MyPageGroupScene);
        }
    }
    public override System.Type defaultTransitionSource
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
            return "予約バトル一覧";
        }
    }

    /// <summary>
    /// Public so that rows can set it when toggled; each UpdateDisplay resets it to false.
    /// </summary>
    public bool isEdited;

    // 表示しているリストすべてを取得する.
    private List<ReserveListItem> listItems
    {
        // Built anew on each read, in the order kakusei, ope, event, so callers that loop take one
        // copy first.
        get
        {
            List<ReserveListItem> tempList = new List<ReserveListItem>();
            for (int i = 0; i < kakuseiListItems.Count; i++)
            {
                tempList.AddRange(kakuseiListItems[i].listItems);
            }
            for (int i = 0; i < opeListItems.Count; i++)
            {
                tempList.AddRange(opeListItems[i].listItems);
            }
            tempList.AddRange(eventListItems);

            return tempList;
        }
    }
    #endregion

    #region private (Editor)
    [SerializeField]
    private ListContainerWithSeparator listContainer;
    [SerializeField]
    private UILabel clearButtonLabel;
    #endregion private

    #region private
    private const string kakuseiGridName = "覚醒/絆覚醒/限界突破";
    private const string opeGridName = "オペ素材";
    private const string eventGridName = "イベント予約";

    // ヒーロー覚醒用のデータ格納.
    private List<HeroReserveListItems> kakuseiListItems = new List<HeroReserveListItems>();
    // ヒーロー医療班用のデータ格納.
    private List<HeroReserveListItems> opeListItems = new List<HeroReserveListItems>();
    // イベントクエスト用のデータ格納.
    private List<ReserveListItem> eventListItems = new List<ReserveListItem>();

    /// <summary>
    /// True while the button reads 一括解除 and its next click turns every row off; it flips with each
    /// click.
    /// </summary>
    bool isClearButton = true;
    #endregion private

    public override void InitAsync(System.Action onComplete)
    {
        // Chain: build the list, wait for a skip frame, then call base.InitAsync, so onComplete
        // runs only after the rows exist.
        StartCoroutine(UpdateDisplay(() => StartCoroutine(WaitForSkipFrame(()=>
        {
            base.InitAsync(onComplete);
        }))));
    }

    public override void BackPageScene()
    {
        if (isEdited)
        {
            // Only the はい button goes back; いいえ just closes the window.
            DynamicMessageWindowScene.Open("注意",
                "バトル予約を変更せずに、\n前の画面に戻りますか？",
                new Button.Params("はい", () => { base.BackPageScene(); }),
                new Button.Params("いいえ"));
        }
        else
        {
            base.BackPageScene();
        }
    }

    /// <summary>
    /// Adds one separator, then a row for each quest id of each material of each hero notification.
    /// Rows are grouped by hero and material so that OK can write them back in the same shape. When
    /// notifData is empty, it returns an empty list and adds no separator.
    /// </summary>
    private List<HeroReserveListItems> SetDisplay(List<LocalNotificationHelper.HeroReserveNotifData> notifData, List<EventScheduleData> eventSchedules,
                                                                                                                            string gridName)
    {
        List<HeroReserveListItems> listItems = new List<HeroReserveListItems>();

        if (notifData.Count > 0)
        {
            bool isKakuseiEnabled = false;
            int heroCount = 0;

            // The separator is added blank before the rows so that it sits above them; its text is
            // filled in once the count is known.
            var beforeSeparator = listContainer.AddSeparator<AbilitySeparator>(new AbilitySeparator.Parameter(string.Empty, string.Empty));

            for (int i = 0; i < notifData.Count; i++)
            {
                var itemList = new HeroReserveListItems();
                itemList.notifData = notifData[i];
                for (int j = 0; j < notifData[i].questsList.Count; j++)
                {
                    var reserveMaterial = new ReserveMaterial();
                    reserveMaterial.materialIndex = notifData[i].questsList[j].materialIndex;
                    for (int k = 0; k < notifData[i].questsList[j].questIds.Count; k++)
                    {
                        // The matching schedule in the next two days, or null when there is none,
                        // which leaves the row's time label empty.
                        EventScheduleData quest = eventSchedules.Find(
                            (EventScheduleData aData) => notifData[i].questsList[j].questIds[k] == aData.questId);                        

                        ReserveListItem.ReserveListItemParam param = new ReserveListItem.ReserveListItemParam(QuestData.GetDataById(notifData[i].questsList[j].questIds[k]), quest);
                        ListItemParam listItemParam = new ListItemParam(param);
                        ReserveListItem reserveListItem = listContainer.Add<ReserveListItem>(listItemParam);
                        reserveListItem.SetReservePageScene(this);
                        reserveMaterial.listItems.Add(reserveListItem);
                        // heroCount counts rows, not heroes. For example, two heroes with 2 and 3
                        // quest ids give 5件.
                        heroCount++;
                        isKakuseiEnabled = true;
                    }
                    itemList.reserveMaterial.Add(reserveMaterial);
                }
                listItems.Add(itemList);
            }

            // リストがなければ、セパレーターは非表示.
            if (!isKakuseiEnabled)
            {
                // Reached when no hero has any quest id, so the separator would head an empty
                // group.
                beforeSeparator.SetActive(false);
            }
            else
            {
                // リストがあるならセパレーターにテキストを表示
                beforeSeparator.GetComponent<AbilitySeparator>().SetSeparatorParameter(
                   new AbilitySeparator.Parameter(gridName, string.Format("{0}件", heroCount)));
            }
        }
        return listItems;
    }

    /// <summary>
    /// リスト表示.
    /// </summary>
    IEnumerator UpdateDisplay(System.Action onComplete = null)
    {
        ClearListItem();
        // Two frames pass between clearing the container and adding the new rows.
        yield return StartCoroutine(TimeUtils.WaitForFrame(2));

        // Each redraw resets the edit state and the clear button, since every new row starts with
        // booking on.
        isEdited = false;
        isClearButton = true;
        clearButtonLabel.text = "一括解除";

        // One schedule list is fetched and shared by both hero groups.
        List<EventScheduleData> eventScheduleData = EventScheduleData.GetDataListNextTwoDaysSchedule();
        this.kakuseiListItems = SetDisplay(LocalNotificationHelper.kakuseiCachedHeroReserveNotification, eventScheduleData, kakuseiGridName);
        this.opeListItems = SetDisplay(LocalNotificationHelper.opeCachedHeroReserveNotification, eventScheduleData, opeGridName);

        var reservedList = EventScheduleData.reservedList;

        // イベントクエスト予約.
        if (reservedList.Count > 0)
        {
            // The event separator is added only when reservations exist, and its count is the
            // number of reservations.
            listContainer.AddSeparator<AbilitySeparator>(new AbilitySeparator.Parameter(eventGridName, string.Format("{0}件", reservedList.Count)));

            for (int i = 0; i < reservedList.Count; i++)
            {
                ReserveListItem.ReserveListItemParam list = new ReserveListItem.ReserveListItemParam(reservedList[i].questData, reservedList[i]);

                ListItemParam param = new ListItemParam(list);
                ReserveListItem reserveListItem = listContainer.Add<ReserveListItem>(param);
                reserveListItem.SetReservePageScene(this);
                eventListItems.Add(reserveListItem);
            }
        }
        yield return null;
        if(onComplete != null)
        {
            onComplete();
        }
    }

    void ClearListItem()
    {
        this.listContainer.Clear();
        this.kakuseiListItems.Clear();
        this.opeListItems.Clear();
        this.eventListItems.Clear();
    }

    public void OnClickClearButton()
    {
        // With no rows, nothing happens and isEdited is left unchanged.
        if (listItems.Count == 0) { return; }

        this.isEdited = true;
        // The first click sets isClearButton to false and turns every row off; the second turns
        // them all on again, which also re-enables any row the player had unchecked by hand.
        this.isClearButton = !isClearButton;
        List<ReserveListItem> list = listItems;
        for (int i = 0; i < list.Count; i++)
        {
            list[i].SetBookingToggle(isClearButton);
        }

        clearButtonLabel.text = isClearButton ? "一括解除" : "元に戻す";
    }

    public void OnClickOKButton()
    {
        // With no rows, OK neither saves nor redraws.
        if (listItems.Count == 0) { return; }

        if (isEdited == true)
        {
            // Caches are rebuilt only from the rows still on; heroes or materials left with none
            // are dropped.
            LocalNotificationHelper.kakuseiCachedHeroReserveNotification = GetHeroReserveNotifDataByToggledData(kakuseiListItems);
            LocalNotificationHelper.opeCachedHeroReserveNotification = GetHeroReserveNotifDataByToggledData(opeListItems);

            List<int> questIdList = new List<int>();
            for (int i = 0; i < eventListItems.Count; i++)
            {
                if (eventListItems[i].bookingToggle == true)
                {
                    // Stores the schedule id of each event row kept on, not its quest id, despite
                    // the list's name.
                    questIdList.Add(eventListItems[i].eventScheduleData.id);
                }
            }

            LocalNotificationHelper.eventBookingNotification = questIdList;

            // Called once, after all three caches have been replaced.
            LocalNotificationHelper.ResetAllLocalPushNotification();
        }

        // The scroll position is saved before the redraw and restored only when the vertical
        // scroll bar is fully shown (alpha 1).
        listContainer.SaveScrollPosition();

        StartCoroutine(UpdateDisplay(() =>
        {
            if (this.listContainer.scrollView.verticalScrollBar.alpha == 1.0f)
            {
                this.listContainer.ResetTarminatePositionOrSetActiveOffIfNeeded();
                this.listContainer.LoadScrollPosition();
            }
        }));
    }

    private class ReserveMaterial
    {
        /// <summary>
        /// Copied from the notification so the rebuilt entry keeps the same material index.
        /// </summary>
        public int materialIndex;
        public List<ReserveListItem> listItems = new List<ReserveListItem>();
    }
    // 保存用のヒーローデータ.
    private class HeroReserveListItems
    {
        public LocalNotificationHelper.HeroReserveNotifData notifData;
        public List<ReserveMaterial> reserveMaterial = new List<ReserveMaterial>();
        /// <summary>
        /// Flattens the rows of all the hero's materials, in material order, on each read.
        /// </summary>
        public List<ReserveListItem> listItems
        {
            get
            {
                List<ReserveListItem> tempList = new List<ReserveListItem>();
                for (int i = 0; i < reserveMaterial.Count; i++)
                {
                    tempList.AddRange(reserveMaterial[i].listItems);
                }
                return tempList;
            }
        }
    }

    /// <summary>
    /// Reverses SetDisplay: it keeps each hero's id_1, id_2 and type but only the quest ids still
    /// toggled on. For example, a hero with material 1 holding q10 and q11 and material 2 holding
    /// q12, with only q11 on, yields one entry with material 1 and q11.
    /// </summary>
    private List<LocalNotificationHelper.HeroReserveNotifData> GetHeroReserveNotifDataByToggledData(List<HeroReserveListItems> listItem)
    {
        var list = new List<LocalNotificationHelper.HeroReserveNotifData>();
        for (int i = 0; i < listItem.Count; i++)
        {
            var questList = new List<LocalNotificationHelper.NotificationQuestLists>();
            for (int j = 0; j < listItem[i].reserveMaterial.Count; j++)
            {
                var questListItem = new LocalNotificationHelper.NotificationQuestLists();
                questListItem.materialIndex = listItem[i].reserveMaterial[j].materialIndex;

                for (int k = 0; k < listItem[i].reserveMaterial[j].listItems.Count; k++)
                {
                    if (listItem[i].reserveMaterial[j].listItems[k].bookingToggle == true)
                    {
                        questListItem.questIds.Add(listItem[i].reserveMaterial[j].listItems[k].questData.id);
                    }
                }
                if (questListItem.questIds.Count > 0)
                {
                    questList.Add(questListItem);
                }
            }
            if (questList.Count > 0)
            {
                LocalNotificationHelper.HeroReserveNotifData data = new LocalNotificationHelper.HeroReserveNotifData(
                    listItem[i].notifData.id_1,
                    listItem[i].notifData.id_2,
                    questList,
                    listItem[i].notifData.type);

                list.Add(data);
            }
        }
        return list;
    }
}
