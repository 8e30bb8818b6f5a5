/*
 * Window for choosing a stage of one quest to replay as a return match. InitWithParam stores the
 * params and UpdateDisplay reloads the quest from questId, fills the header and lists every open
 * stage as a toggle row. The rows behave as radio buttons: each change writes the chosen stage
 * into sceneParams and greys or lights the OK button. OnClickOkButton copies the chosen stage into
 * battleSectionData before calling onOk and closing.
 */
using Beltelio.Scene;
using Niku.Models.Data;
using UnityEngine;

public class ReturnMatchStageCheckWindowScene : WindowSceneRoot
{
    #region Scene Params

    /// <summary>
    /// Both stageData and playerStageData are rewritten as the player toggles rows, and
    /// playerQuestData is refilled from questId on display, so callers only need questId.
    /// </summary>
    public class SceneParams : SceneParamsBase
    {
        public int questId;
        public System.Action onOk;
        public Niku.Models.Data.StageData stageData;
        public Niku.Models.Data.PlayerStageData playerStageData;
        public Niku.Models.Data.PlayerQuestData playerQuestData;
    }

    #endregion Scene Params

    #region Serialize Field

    [SerializeField]
    protected UILabel currentReturnMatchPointLabel;

    [SerializeField]
    protected UISprite bgSprite;

    [SerializeField]
    protected ListContainer listContainer;

    [SerializeField]
    protected UISprite returnMatchButtonSprite;

    [Header("QuestHeader")]
    [SerializeField]
    private UILabel QuestTitleLabel;

    [SerializeField]
    private SlideAbleLabel canpaignLabel;

    [SerializeField]
    private UILabel canpaignNameLabel;

    [SerializeField]
    private UILabel heroName;

    [SerializeField]
    private HeroIcon heroIcon;

    [SerializeField]
    private UISprite typeSprite;

    [SerializeField]
    private UIWidget backgroundWidget;

    #endregion Serialize Field

    #region Util

    /// <summary>
    /// Stored in the base field _sceneParamsBase; reading it casts back, so it assumes
    /// InitWithParam received this type.
    /// </summary>
    private SceneParams sceneParams { get { return (SceneParams)_sceneParamsBase; } set { _sceneParamsBase = value; } }

    private BattleSectionData battleSectionData { get { return SceneRoot.sectionDataManager.battleSectionData; } }

    private PlayerReturnMatchPointData returnMatchPointData { get { return EventSchedulePageScene.returnMatchPointData; } }

    private const string SpriteNameIconGekishu = "label_GEKISHU";
    private const string SpriteNameIconKyushu = "label_KYUSHU";
    private const string SpriteNameIconMoushu = "label_MOUSHU";
    private const string SpriteNameIconRaishu = "label_RAISHU";

    #endregion Util

    #region WindowSceneRoot

    public override void InitWithParam(object sceneParams)
    {
        this.sceneParams = (SceneParams)sceneParams;
        UpdateDisplay();
    }

    protected override void BackKeyAction()
    {
        base.BackKeyAction();
        Close();
    }


    #endregion WindowSceneRoot

    #region Internal

    private void UpdateDisplay()
    {
        listContainer.Clear();
        // The OK button starts in its off look until a row is toggled on.
        SetReturnMatchButtonSprite(false);
        UpdateReturnMatchAmountText(returnMatchPointData.returnMatchPoint);
        // Must run before the loop, because it reloads sceneParams.playerQuestData whose stage
        // list the loop walks.
        UpdateQuestItem();
        int totalStage = 0;

        //playerStageDataListを回してStageデータ（ステージリストのサイズの分）をListContainerに入れていく
        foreach (var stageData in sceneParams.playerQuestData.playerStageDataList) {
            // Closed stages are skipped, so totalStage counts only the rows actually added.
            if (stageData.isOpen) {
                var itemValue = new ReturnMatchStageListItem.ItemParameter();
                itemValue.stageData = stageData.stageData;
                itemValue.playerStageData = stageData;
                // Each row's callback is a closure over its own itemValue, so switching one row on
                // can switch that same row back on after clearing the others.
                itemValue.onChangeState = (isToggleOn) => {
                    if (isToggleOn) {
                        // Turns every row off, then turns the chosen row on again through the
                        // setToggleState delegate that the row filled in during its SetUp.
                        for (int i = 0; i < listContainer.Count; i++) {
                            var itemList = (ReturnMatchStageListItem)listContainer.GetItemAt(i);
                            itemList.SetToggleState(false);
                        }
                        //setToggleStateに代入されているのがSetToggleState(toggle.value)の処理となっている
                        itemValue.setToggleState(true);

                        // Written after the rows are cleared, so any off callbacks raised by that
                        // clearing cannot leave the choice empty.
                        sceneParams.stageData = itemValue.stageData;
                        sceneParams.playerStageData = itemValue.playerStageData;
                    } else {
                        // Switching the selected row off clears the choice, which makes
                        // OnClickOkButton do nothing.
                        sceneParams.stageData = null;
                        sceneParams.playerStageData = null;
                    }
                    SetReturnMatchButtonSprite(isToggleOn);
                };
                var param = new ListItemParam(itemValue);
                listContainer.Add<ReturnMatchStageListItem>(param);
                totalStage++;
            }
        }
        // Sized after the loop so the count covers every added row.
        UpdateBackgroundHeight(totalStage);
    }

    private void UpdateBackgroundHeight(int totalStage)
    {
        // One, two or three stages give 515, 600 and 670; every other count, including zero, falls
        // to 690.
        switch (totalStage) {
        case 1:
            backgroundWidget.height = 515;
            break;

        case 2:
            backgroundWidget.height = 600;
            break;

        case 3:
            backgroundWidget.height = 670;
            break;

        default:
            backgroundWidget.height = 690;
            break;
        }
    }

    private void UpdateQuestItem()
    {
        // Replaces any playerQuestData the caller set with a fresh lookup by questId.
        sceneParams.playerQuestData = PlayerQuestData.GetDataByQuestId(sceneParams.questId);
        QuestTitleLabel.text = sceneParams.playerQuestData.questData.name;
        SetupCanpaignLabel(sceneParams.playerQuestData);
        HeroData data = HeroData.GetDataById(sceneParams.playerQuestData.questData.heroId);
        SetHeroName(data);

        // Training quests hide the boss icon; others show the boss hero with equipment icons off.
        if (sceneParams.playerQuestData.isTrainingQuest) {
            heroIcon.gameObject.SetActive(false);
        } else {
            heroIcon.gameObject.SetActive(true);
            heroIcon.SetHeroData(sceneParams.playerQuestData.questData.bossHeroData);
            heroIcon.SetEquipmentIconActive(false);
        }


        SetCategoryTypeSprite(sceneParams.playerQuestData.questData);
    }

    private void SetCategoryTypeSprite(Niku.Models.Data.QuestData questData)
    {
        // Cleared first, so categories without a case below show no icon instead of a leftover
        // one.
        typeSprite.spriteName = string.Empty;
        switch (questData.categoryEnum) {
        case QuestData.Category.Gekishu:
            typeSprite.spriteName = SpriteNameIconGekishu;
            break;

        case QuestData.Category.Moushu:
            typeSprite.spriteName = SpriteNameIconMoushu;
            break;

        case QuestData.Category.Kyushu:
            typeSprite.spriteName = SpriteNameIconKyushu;
            break;

        case QuestData.Category.NormalEvent:
            typeSprite.spriteName = SpriteNameIconRaishu;
            break;
        }
    }

    private void SetHeroName(HeroData heroData)
    {
        // An invalid hero hides the name; an empty name leaves the label's earlier text and colour
        // as they were.
        if (heroData.isNull) {
            heroName.gameObject.SetActive(false);   //bossHeroDataが不正なデータであるかチェック
        } else {
            heroName.gameObject.SetActive(true);
            if (!string.IsNullOrEmpty(heroData.name)) {
                heroName.text = heroData.name;
                heroName.color = heroData.GetAttributeColor(true);
            }
        }
    }

    private void UpdateReturnMatchAmountText(int pointAmount)
    {
        // The count is wrapped in NGUI colour markup so only the number is tinted.
        currentReturnMatchPointLabel.text = "選択したバトルでリターンマッチしますか？\n残りリターンマッチ回数：[FFCC00FF]" + pointAmount + "[-]回";
    }

    /// <summary>
    /// Static entry point: builds the params and adds this window through the scene manager;
    /// playerQuestData is left for UpdateQuestItem to fill.
    /// </summary>
    public static void Open(int questId, Niku.Models.Data.StageData stageData = null, System.Action onOk = null, System.Action onCloseComplete = null, bool isDelayButtonEvent = false)
    {
        var sceneParam = new ReturnMatchStageCheckWindowScene.SceneParams();
        sceneParam.questId = questId;
        sceneParam.stageData = stageData;
        sceneParam.onOk = onOk;
        sceneParam.onCloseComplete = onCloseComplete;
        sceneParam.isDelayButtonEvent = isDelayButtonEvent;
        SceneRoot.sceneManager.AddScene<ReturnMatchStageCheckWindowScene>(null, sceneParam);
    }

    private void SetReturnMatchButtonSprite(bool isActive)
    {
        returnMatchButtonSprite.spriteName = isActive ? "btn_red_m_bg" : "btn_bgOff";
    }

    private void SetupCanpaignLabel(Niku.Models.Data.PlayerQuestData playerQuestData)
    {
        // Text and position are reset on each call so a previous quest's campaign text does not
        // linger.
        canpaignLabel.text = string.Empty;
        canpaignNameLabel.transform.localPosition = UnityEngine.Vector2.zero;

        // The beginner campaign text is added only for beginner players, only for NormalEvent and
        // Kyushu quests, and only when beginnerBonusEnable is set.
        if (PlayerDataManager.instance.playerData.isBeginner) {
            switch (playerQuestData.questData.categoryEnum) {
            case Niku.Models.Data.QuestData.Category.NormalEvent:
            case Niku.Models.Data.QuestData.Category.Kyushu:
                if (ApplicationLogic.instance.versionInfo.beginnerBonusEnable) {
                    canpaignLabel.text += "ランク29迄！消費スタミナ1/2！";
                }
                break;
            }
        }
        // The campaign label is visible only when some text was added.
        canpaignLabel.gameObject.SetActive(!string.IsNullOrEmpty(canpaignLabel.text));
    }

    #endregion Internal

    #region Events

    public void OnClickOkButton()
    {
        // OK does nothing until a row is selected.
        if (sceneParams.stageData == null) {
            return;
        }

        // The stage is placed in battleSectionData before onOk runs, so the callback can read it
        // from there.
        battleSectionData.SetPlayerStageData(sceneParams.playerStageData);
        sceneParams.onOk.Call();
        Close();
    }

    public void OnClickCancelButton()
    {
        Close();
    }

    #endregion Events
}
