/*
 * Shows a player rank-up result: the old and new rank, the stamina recovered, and any increase in
 * maximum stamina or friend capacity. Open stores the before and after player data, the close
 * callback and the delay-button flag in SceneParams and adds the window. InitWithParam fills the
 * labels and shows only the capacity panels whose values changed. StartScene then repositions the
 * grid so the visible panels are laid out without gaps.
 */
using UnityEngine;
using Niku.Models.Data;

public class GameResultPlayerRankupWindowScene : WindowSceneRoot
{

    [SerializeField]
    private UILabel beforeRankLabel;
    [SerializeField]
    private UILabel afterRankLabel;
    [SerializeField]
    private GameObject parameterUpObj;
    [SerializeField]
    private UpParameterPanel staminaCapacityPanel;
    [SerializeField]
    private UpParameterPanel friendCapacityPanel;
    [SerializeField]
    private UIGrid grid;
    [SerializeField]
    private UILabel meatText;

    /// <summary>
    /// Format template for the stamina recovery message; {0} receives the amount recovered.
    /// </summary>
    private const string MEAT_LABEL_TEMP = "スタミナが{0}回復しましたよ！";

    #region SceneParams
    public class SceneParams : SceneParamsBase
    {
        public PlayerNormalData beforePlayerData;
        public PlayerNormalData afterPlayerData;
    }
    
    SceneParams sceneParams
    {
        get { return (SceneParams)_sceneParamsBase; }
        set { _sceneParamsBase = value; }
    }

    public static bool existsActive
    {
        get{ return sceneManager.IsActive<GameResultPlayerRankupWindowScene>();}
    }
    #endregion

    public override void InitWithParam (object sceneParams)
    {
        this.sceneParams = (SceneParams)sceneParams;
        var beforePlayerData = this.sceneParams.beforePlayerData;
        var afterPlayerData = this.sceneParams.afterPlayerData;

        // The recovered amount is the new stamina minus the static GamePageScene.beforeStamina,
        // not the before data passed in. For example, 50 after and 30 before gives "20".
        meatText.text = string.Format(MEAT_LABEL_TEMP, (afterPlayerData.stamina - GamePageScene.beforeStamina).ToString());

        beforeRankLabel.text = beforePlayerData.rank.ToString();
        afterRankLabel.text = afterPlayerData.rank.ToString();


        // The panel is shown only when the maximum stamina differs. SetParameter runs either way,
        // so a hidden panel still holds current text.
        var staminaDiff = !(beforePlayerData.maxStamina == afterPlayerData.maxStamina);
        staminaCapacityPanel.gameObject.SetActive(staminaDiff);
        staminaCapacityPanel.SetParameter(beforePlayerData.maxStamina, afterPlayerData.maxStamina);

        var friendDiff = !(beforePlayerData.friendCapacity == afterPlayerData.friendCapacity);
        friendCapacityPanel.gameObject.SetActive(friendDiff);
        friendCapacityPanel.SetParameter(beforePlayerData.friendCapacity, afterPlayerData.friendCapacity);

        // The parameter-up container appears if at least one of the two capacity panels is shown.
        parameterUpObj.SetActive(staminaDiff || friendDiff);
    }

    public override void StartScene ()
    {
        base.StartScene();

        // The grid is repositioned here, after InitWithParam has set which panels are active, so
        // hidden panels take no space.
        grid.Reposition();
    }


    public static void Open(PlayerNormalData beforePlayerData, PlayerNormalData afterPlayerData,
        System.Action onCloseComplete = null, bool isDelayButtonEvent = false)
    {
        var sceneParams = new SceneParams();
        sceneParams.beforePlayerData = beforePlayerData;
        sceneParams.afterPlayerData = afterPlayerData;
        sceneParams.onCloseComplete = onCloseComplete;
        sceneParams.isDelayButtonEvent = isDelayButtonEvent;
        sceneManager.AddScene<GameResultPlayerRankupWindowScene>(null, sceneParams);
    }
}
