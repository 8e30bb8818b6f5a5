/*
 * Shows the reward for reaching a stage's clear-count goal. The condition text reads "break
 * through" for a Wars Tower quest and "clear N times" otherwise. Open stores the stage data and
 * close callback and adds the window. InitWithParam reads the stage's clear-count reward and the
 * current battle section's quest data to build the labels and pick the hero or the generic reward
 * display. StartScene starts a delayed close flag, and a screen tap closes the window.
 */
using UnityEngine;
using Niku.Models.Data;

public class GameResultRepeatClearRewardWindowScene : WindowSceneRoot
{
    [SerializeField]
    UILabel conditionLabel;
    [SerializeField]
    private HeroIcon heroIcon;
    [SerializeField]
    private RewardIcon rewardIcon;
    [SerializeField]
    private GameResultRewardIcon gameResultRewardIcon;
    [SerializeField]
    private UILabel lowerDescriptionLabel;
    [SerializeField]
    private UILabel upperDescriptionLabel;

    #region SceneParams
    public class SceneParams : SceneParamsBase
    {
        public StageData stageData = StageData.Null;
    }
    
    SceneParams sceneParams
    {
        get { return (SceneParams)_sceneParamsBase; }
        set { _sceneParamsBase = value; }
    }

    public static bool existsActive
    {
        get{ return sceneManager.IsActive<GameResultRepeatClearRewardWindowScene>();}
    }

    /// <summary>
    /// Read from the shared section data manager on each access rather than from the params, so it
    /// reflects the battle currently held there.
    /// </summary>
    BattleSectionData battleSectionData
    {
        get{ return sectionDataManager.battleSectionData; }
    }
    #endregion

    public static void Open(StageData stageData, System.Action onCloseComplete = null)
    {
        var sceneParams = new SceneParams();
        sceneParams.stageData = stageData;
        sceneParams.onCloseComplete = onCloseComplete;
        sceneManager.AddScene<GameResultRepeatClearRewardWindowScene>(null, sceneParams);
    }

    public override void InitWithParam(object sceneParams)
    {
        this.sceneParams = (SceneParams)sceneParams;

        // Both the reward and the clear count come from the stage's clear-count reward data, not
        // from a separate reward argument.
        var rewardData = this.sceneParams.stageData.stageClearCountRewardData;

        var stageName = this.sceneParams.stageData.name;
        var clearCount = rewardData.clearCount;

        // ワーズタワーの場合
        if (battleSectionData.playerQuestData.isWarsTower)
        {
            conditionLabel.text = string.Format("「[ffcc00]{0}[-]」を突破", stageName);
        }
        else
        {
            // For example, stage "A" with clearCount 10 gives the stage name in yellow markup, a
            // line break, then "10" and the clear suffix.
            conditionLabel.text = string.Format("「[ffcc00]{0}[-]」を\n{1}回クリア", stageName, clearCount);
        }

        // The Wars Tower flag is read again through the manager and passed to the reward icon so
        // it can choose its description sprite.
        var isWarsTower = sectionDataManager.battleSectionData.playerQuestData.isWarsTower;
        gameResultRewardIcon.SetDescriptionSprite(rewardData, isWarsTower);

        heroIcon.gameObject.SetActive(rewardData.itemTypeEnum == ItemType.Hero);
        rewardIcon.gameObject.SetActive(rewardData.itemTypeEnum != ItemType.Hero);

        if (rewardData.itemTypeEnum == ItemType.Hero)
        {
            var heroData = rewardData.heroData;
            heroIcon.SetHeroData(heroData);

            upperDescriptionLabel.cachedGameObject.SetActive(true);
            upperDescriptionLabel.text = heroData.titleName;
            lowerDescriptionLabel.text = rewardData.description;
            // The hero's title fills the upper label, so the description moves down 20 units to
            // sit below it.
            lowerDescriptionLabel.cachedTransform.localPosition = new Vector3(0, -20, 0);
        }
        else
        {
            gameResultRewardIcon.SetRewardData(rewardData);

            upperDescriptionLabel.cachedGameObject.SetActive(false);
            lowerDescriptionLabel.text = rewardData.description;
            // With the upper label hidden, the description goes back to the origin. Without this
            // reset it could keep an earlier offset.
            lowerDescriptionLabel.cachedTransform.localPosition = new Vector3(0, 0, 0);

        }
    }

    public override void StartScene ()
    {
        base.StartScene();

        StartCoroutine(UpdateCloseFlag(1.5F));
    }

    public void OnTapScreen()
    {
        Close();
    }
}
