/*
 * Lists the event quests that can be played cooperatively and sends the player to the co-op room
 * list, either for one chosen quest or for all story or all event rooms. SetEventList rebuilds the
 * list each time the page initialises. The click handlers write the room type, and for a quest the
 * quest itself, into the shared battle section data before changing page. isBackToCoopDeckSelect
 * decides the slide-out direction: it is true only after a back press, and Init and each forward
 * move reset it.
 */
using System;
using System.Linq;
using Niku.Models.Data;
using Niku.Service;
using UnityEngine;

public class CoopBattleSelectPageScene : PageSceneRoot
{
    [SerializeField]
    private ListContainer questListContainer = null;

    private bool isBackToCoopDeckSelect;

    public override string pageCode
    {
        get { return "srm-a010"; }
    }

    public override Type defaultGroupScene
    {
        get { return typeof(BattleGroupScene); }
    }

    public override Type defaultTransitionSource
    {
        get { return typeof(CoopDeckSelectPageScene); }
    }

    public override string pageTitle
    {
        get { return "協力バトル"; }
    }

    private void SetEventList()
    {
        // マスターが更新された時用対策。
        EventScheduleData.ClearOpenScheduleCache();

        var episodeDataList = PlayerEpisodeData.GetEventEpisodeData();
        var playerQuestDataList = episodeDataList.GetPlayerQuestDataList(false, false, false);
        // Ticket quests and single-only quests are dropped from the list.
        playerQuestDataList = playerQuestDataList.Where(p => p.isTicketQuest == false && p.isSingleOnly == false).ToList();

        this.questListContainer.Clear();
        for (int i = 0; i < playerQuestDataList.Count; i++)
        {
            // The container was just cleared, so index i is the item added for quest i, and the
            // cast expects it to be a QuestListItem. Each iteration captures its own item, so each
            // item refreshes its own remaining-time label whenever it is enabled.
            this.questListContainer.Add<ListItemBase>(new ListItemParam(playerQuestDataList[i], this.OnClickQuestListItem));
            QuestListItem questListItem = (QuestListItem)this.questListContainer.GetItemAt(i);
            questListItem.onEnable = () => { questListItem.SetupRemainTimeLabel(); };
        }
    }

    public override void Init()
    {
        isBackToCoopDeckSelect = false;
        base.Init();
    }

    public override void SlideIn(Action onComplete)
    {
        Vector3 anyDirection = this.isForward ? Vector3.right : Vector3.left;
        this.SlideIn(onComplete, anyDirection);
    }

    public override void SlideOut(Action onComplete)
    {
        // Going back to deck select slides out to the right; moving forward slides out to the
        // left.
        var dir = this.isBackToCoopDeckSelect ? Vector3.right : Vector3.left;
        this.SlideOut(onComplete, dir);
    }

    public override void BackPageScene()
    {
        this.isBackToCoopDeckSelect = true;

        base.BackPageScene();
    }

    public override void InitAsync(Action onComplete)
    {
        this.SetEventList();
        base.InitAsync(onComplete);
    }

    public void OnClickStory()
    {
        this.isBackToCoopDeckSelect = false;
        sectionDataManager.battleSectionData.roomType = BattleSectionData.RoomType.AllStory;

        this.ChangePageSceneWithSlideFade<CoopRoomListPageScene>(null);
    }

    public void OnClickAllEvent()
    {
        this.isBackToCoopDeckSelect = false;
        sectionDataManager.battleSectionData.roomType = BattleSectionData.RoomType.AllEvent;

        this.ChangePageSceneWithSlideFade<CoopRoomListPageScene>(null);
    }

    public void OnClickQuestListItem(ListItemParam param)
    {
        PlayerQuestData playerQuestData = (PlayerQuestData)param.itemValue;

        int resultType = InAppLinkQuestSelectPageHelper.Instance.ToStageSelectPage(playerQuestData);

        // Only the grade-too-low result is handled here: it names the minimum grade from the
        // quest's limit in an alert and keeps the player on this page. Any other result goes on to
        // the room list.
        switch (resultType)
        {
            case InAppLinkQuestSelectPageHelper.UnderShougoGrade:
                var questDataManager = playerQuestData.questData;
                var limitColiseumGradeId = questDataManager.limitColiseumGradeId;
                var gradeMapData = ColiseumGradeMapData.GetDataById(limitColiseumGradeId);
                var gradeName = gradeMapData.name;
                var alertMessage = string.Format("このクエストは現在{0}以上の方のみプレイする\nことができます。\nコロシアムで段位を上げてからご参加ください。", gradeName);

                MessageWindowScene.Open(
                    " 注意",
                    alertMessage,
                    new Button.Params("OK", null));

                return;
        }

        this.isBackToCoopDeckSelect = false;
        sectionDataManager.battleSectionData.playerQuestData = playerQuestData;
        sectionDataManager.battleSectionData.roomType = BattleSectionData.RoomType.Quest;

        this.ChangePageSceneWithSlideFade<CoopRoomListPageScene>(null);
    }
}
