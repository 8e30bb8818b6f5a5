/*
 * Window that shows a single gacha bonus reward. Open packs the reward and the two button
 * callbacks into SceneParams and pushes the scene. InitWithParam then reads them back and shows
 * exactly one of the two icons. Each button stores its own callback as onCloseAction before Close,
 * so the button that was pressed decides what runs on closing.
 */
using System;
using UnityEngine;
using Niku.Models.Data;

public class GachaBonusWindowScene : WindowSceneRoot
{
    [SerializeField]
    private RewardIcon rewardIcon;

    [SerializeField]
    private HeroIcon heroRewardIcon;

    #region Properties
    /// <summary>
    /// Casts the shared base parameter object, so any other parameter type makes this getter throw.
    /// </summary>
    private SceneParams sceneParams
    { 
        get{ return (SceneParams)_sceneParamsBase; } 
        set{ _sceneParamsBase = value; } 
    }
    #endregion Properties

    // 初期化
    public override void InitWithParam(object sceneParams)
    {
        this.sceneParams = (SceneParams)sceneParams;

        RewardData rewardData = this.sceneParams.rewardData;

        // Hero rewards need the hero icon. Every other item type goes to the generic reward icon,
        // and the other icon is hidden.
        bool isDisplayHeroReward = rewardData.itemTypeEnum == ItemType.Hero;
        
        rewardIcon.gameObject.SetActive(!isDisplayHeroReward);
        heroRewardIcon.gameObject.SetActive(isDisplayHeroReward);
        
        if (isDisplayHeroReward) 
        {
            heroRewardIcon.SetHeroData(rewardData.heroData);
        }
        else
        {
            rewardIcon.SetRewardData(rewardData);
        }
    }
    public static void Open(RewardData rewardData, Action onGachaBackButtonClick, Action onItemConfirmButtonClick)
    {
        SceneParams sc = new SceneParams();
        sc.rewardData = rewardData;
        sc.onGachaBackButtonClick = onGachaBackButtonClick;
        sc.onItemConfirmButtonClick = onItemConfirmButtonClick;
        sc.onCloseComplete = null;
        sc.isDelayButtonEvent = true;
        
        SceneRoot.sceneManager.AddScene<GachaBonusWindowScene>(null, sc);
    }
    #region EventHandlers

    public void OnGachaBackButtonClick()
    {
        // The back button's callback becomes the close action.
        onCloseAction = this.sceneParams.onGachaBackButtonClick;
        Close();
    }

    public void OnItemConfirmButtonClick()
    {
        // The confirm button's callback becomes the close action instead.
        onCloseAction = this.sceneParams.onItemConfirmButtonClick;
        Close();
    }
    #endregion EventHandlers

    #region Nested Classes
    public class SceneParams : WindowSceneRoot.SceneParamsBase
    {
        /// <summary>
        /// Starts as RewardData.Null, so the field is never a null reference before Open fills it.
        /// </summary>
        public RewardData rewardData = RewardData.Null;
        public Action onGachaBackButtonClick;
        public Action onItemConfirmButtonClick;
    }
    #endregion Nested Classes
}
