/*
 * Shows the reward for fully conquering a Wars Tower quest. Open stores the quest and reward data
 * and the close callback, then adds the window through the scene manager. InitWithParam writes the
 * quest name in highlight markup above a fixed "conquered" suffix, then shows a hero with its
 * title or a generic reward with its description. StartScene starts a delayed close flag, and a
 * screen tap closes the window.
 */
using UnityEngine;
using Niku.Models.Data;

public class WarsTowerClearRewardWindowScene : WindowSceneRoot
{
    [SerializeField]
    UILabel conditionQuestLabel;
    [SerializeField]
    UILabel conditionClearLabel;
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
        public QuestData questData = QuestData.Null;
        public RewardData rewardData = RewardData.Null;
    }

    SceneParams sceneParams
    {
        get { return (SceneParams)_sceneParamsBase; }
        set { _sceneParamsBase = value; }
    }

    public static bool existsActive
    {
        get { return sceneManager.IsActive<WarsTowerClearRewardWindowScene>(); }
    }
    #endregion

    public static void Open(QuestData questData, RewardData rewardData, System.Action onCloseComplete = null)
    {
        var sceneParams = new SceneParams();
        sceneParams.questData = questData;
        sceneParams.rewardData = rewardData;
        sceneParams.onCloseComplete = onCloseComplete;
        sceneManager.AddScene<WarsTowerClearRewardWindowScene>(null, sceneParams);
    }

    public override void InitWithParam(object sceneParams)
    {
        this.sceneParams = (SceneParams)sceneParams;

        var rewardData = this.sceneParams.rewardData;
        string questName = this.sceneParams.questData.name;

        // The name and the suffix go into separate labels, so the suffix can be laid out on its
        // own line.
        conditionQuestLabel.text = string.Format("「[ffcc00]{0}[-]」", questName);
        conditionClearLabel.text = "を制覇";

        // The two SetActive calls use opposite conditions, so only one icon shows for any reward
        // type.
        heroIcon.gameObject.SetActive(rewardData.itemTypeEnum == ItemType.Hero);
        rewardIcon.gameObject.SetActive(rewardData.itemTypeEnum != ItemType.Hero);

        if (rewardData.itemTypeEnum == ItemType.Hero)
        {
            var heroData = rewardData.heroData;
            heroIcon.SetHeroData(heroData);

            upperDescriptionLabel.cachedGameObject.SetActive(true);
            upperDescriptionLabel.text = heroData.titleName;
            lowerDescriptionLabel.text = rewardData.description;
            // The hero's title fills the upper label, so the description moves down 20 units below
            // it. The other branch resets it to 0 because the upper label is hidden there.
            lowerDescriptionLabel.cachedTransform.localPosition = new Vector3(0, -20, 0);

        }
        else
        {
            gameResultRewardIcon.SetRewardData(rewardData);

            upperDescriptionLabel.cachedGameObject.SetActive(false);
            lowerDescriptionLabel.text = rewardData.description;
            lowerDescriptionLabel.cachedTransform.localPosition = new Vector3(0, 0, 0);
        }
    }

    public override void StartScene()
    {
        base.StartScene();

        StartCoroutine(UpdateCloseFlag(1.5F));
    }

    public void OnTapScreen()
    {
        Close();
    }
}
