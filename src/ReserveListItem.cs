/*
 * Reserve-page row for a quest, built on the event schedule row. SetUp takes a
 * ReserveListItemParam holding the quest and an optional schedule, and UpdateDisplay fills the
 * title, time window, category, background and wiki button. The booking display's active state
 * serves as the row's reservation flag: it starts on, and toggling it marks the owning
 * ReservePageScene as edited.
 */
using Niku.Models.Data;

public class ReserveListItem : EventScheduleListItem
{
    private ReservePageScene reservePageScene;

    public class ReserveListItemParam
    {
        public QuestData questData;
        public EventScheduleData eventScheduleData;

        public ReserveListItemParam(QuestData questData, EventScheduleData eventScheduleData = null)
        {
            this.questData = questData;
            this.eventScheduleData = eventScheduleData;
        }
    }

    #region public
    public override void SetUp(ListItemParam listItemParam)
    {
        // Does not call base.SetUp; it stores the param itself and then draws with this class's
        // UpdateDisplay.
        this.listItemParam = listItemParam;

        FixScrollView();

        // itemValue must be a ReserveListItemParam, or the cast throws.
        ReserveListItemParam reserveListItemParam = (ReserveListItemParam)listItemParam.itemValue;

        eventScheduleData = reserveListItemParam.eventScheduleData;
        questData = reserveListItemParam.questData;

        UpdateDisplay();
    }

    private void UpdateDisplay()
    {
        titleLabel.text = questData.name;

        if (eventScheduleData != null)
        {
            // Shows a window such as 3/5 09:00～3/5 21:00. The label is empty when there is no
            // schedule, as for hero reserve rows with no matching schedule in the next two days.
            openTimeLabel.text = string.Format("{0}～{1}",
                                                eventScheduleData.startAt.ToString(@"M/d HH:mm"),
                                                eventScheduleData.endAt.ToString(@"M/d HH:mm"));
        }
        else
        {
            openTimeLabel.text = string.Empty;
        }
        UpdateQuestCategorySprite();

        stateSprite.gameObject.SetActive(false);
        grayMaskSprite.gameObject.SetActive(false);
        SetOnlySprite();

        DetermineWhetherAwakeningTraining();

        coliseumIconSprite.gameObject.SetActive(false);

        // SingleOnly and MultiOnly quests get their own backgrounds; other types use
        // SpriteNameBackgroundDefault.
        if (questData.typeEnum == QuestData.Type.SingleOnly)
        {
            backgroundSprite.spriteName = "bg_solobattle";
        }
        else if (questData.typeEnum == QuestData.Type.MultiOnly)
        {
            backgroundSprite.spriteName = "bg_schedule_multi_list";
        }
        else
        {
            backgroundSprite.spriteName = SpriteNameBackgroundDefault;
        }

        wikiLink = WikiLinkData.GetWikiLinkByQuestID(questData.id);
        // The wiki button appears only when a wiki link exists for this quest id.
        wikiButton.SetActive(wikiLink != null);

        SetBookingDisplay();
    }

    public bool bookingToggle
    {
        get
        {
            return bookingDisplay.activeSelf;
        }
    }

    public void SetBookingToggle(bool isActive)
    {
        this.bookingDisplay.SetActive(isActive);
    }

    public void SetReservePageScene(ReservePageScene pageScene)
    {
        this.reservePageScene = pageScene;
    }

    /// <summary>
    /// reservePageScene must already be set through SetReservePageScene, as ReservePageScene does
    /// right after adding each row.
    /// </summary>
    public override void OnClickReserveToggle()
    {
        reservePageScene.isEdited = true;
        bookingDisplay.SetActive(!bookingDisplay.activeSelf);
    }

    /// <summary>
    /// Every row is drawn as reserved, since it is listed only because a reservation exists.
    /// </summary>
    public override void SetBookingDisplay()
    {
        SetBookingToggle(true);
    }
    #endregion  // public
}
