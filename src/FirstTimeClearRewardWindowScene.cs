/*
 * Shows the reward earned for clearing a stage for the first time. Open packs the reward and an
 * optional close callback into SceneParams, then asks the scene manager to add this window. The
 * manager passes those params to InitWithParam, which shows either the hero icon or the generic
 * reward icon depending on the reward's item type. StartScene then starts a delayed close flag,
 * and OnTapScreen closes the window.
 */
using UnityEngine;
using Niku.Models.Data;

public class FirstTimeClearRewardWindowScene : WindowSceneRoot
{
    [SerializeField]
    private HeroIcon heroIcon;
    [SerializeField]
    private RewardIcon rewardIcon;
    [SerializeField]
    private GameResultRewardIcon gameResultRewardIcon;

    #region SceneParams
    public class SceneParams : SceneParamsBase
    {
        public RewardData rewardData = RewardData.Null;
    }
    
    /// <summary>
    /// Typed view over the base class's stored params. The getter casts, so it is only valid once a
    /// SceneParams instance has been assigned.
    /// </summary>
    SceneParams sceneParams
    {
        get { return (SceneParams)_sceneParamsBase; }
        set { _sceneParamsBase = value; }
    }

    public static bool existsActive
    {
        get{ return sceneManager.IsActive<FirstTimeClearRewardWindowScene>();}
    }
    #endregion

    public static void Open(RewardData rewardData, System.Action onCloseComplete = null)
    {
        var sceneParams = new SceneParams();
        sceneParams.rewardData = rewardData;
        sceneParams.onCloseComplete = onCloseComplete;
        sceneManager.AddScene<FirstTimeClearRewardWindowScene>(null, sceneParams);
    }

    public override void InitWithParam (object sceneParams)
    {
        this.sceneParams = (SceneParams)sceneParams;

        var rewardData = this.sceneParams.rewardData;

        // The two SetActive calls use opposite conditions, so exactly one of the two icons is
        // visible for any reward.
        heroIcon.gameObject.SetActive(rewardData.itemTypeEnum == ItemType.Hero);
        rewardIcon.gameObject.SetActive(rewardData.itemTypeEnum != ItemType.Hero);

        if (rewardData.itemTypeEnum == ItemType.Hero)
        {
            heroIcon.SetHeroData(rewardData.heroData);
        }
        else
        {
            gameResultRewardIcon.SetRewardData(rewardData);
        }
    }

    public override void StartScene ()
    {
        base.StartScene();

        // The 1.5 second delay runs as a coroutine on this window after the base start logic.
        StartCoroutine(UpdateCloseFlag(1.5F));
    }

    public void OnTapScreen()
    {
        Close();
    }
}
