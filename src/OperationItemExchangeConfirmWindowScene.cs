/*
 * Confirms an exchange of an equipment item for a reward by showing the reward icon and a message
 * naming both. Its OK button runs the success callback and then closes.
 */
using Niku.Models.Data;
using UnityEngine;

public class OperationItemExchangeConfirmWindowScene : WindowSceneRoot
{
    public class SceneParams : WindowSceneRoot.SceneParamsBase
    {
        public RewardData rewardData;

        public EquipmentItemData equipmentItem;

        public System.Action onExchangeSuccess;
    }

    [SerializeField]
    private RewardIcon rewardIcon;

    [SerializeField]
    private UILabel descriptionLabel;

    private SceneParams sceneParams
    {
        get
        {
            return (SceneParams)this._sceneParamsBase;
        }
        set
        {
            this._sceneParamsBase = value;
        }
    }

    public override void InitWithParam(object sceneParams)
    {
        this.sceneParams = (SceneParams)sceneParams;
        RewardData rewardData = this.sceneParams.rewardData;
        this.rewardIcon.SetRewardData(rewardData, true);
        // Both equipmentItem and rewardData must be non-null, since the message reads both names.
        this.descriptionLabel.text = $"{this.sceneParams.equipmentItem.name}と{rewardData.name}を引き換えました。";
    }

    public static void Open(EquipmentItemData equipmentItem, RewardData rewardData, System.Action onOk)
    {
        SceneParams val = new SceneParams
        {
            rewardData = rewardData,
            equipmentItem = equipmentItem,
            onExchangeSuccess = onOk
        };
        // Each call adds the scene directly, without queuing.
        WindowSceneRoot.sceneManager.AddScene<OperationItemExchangeConfirmWindowScene>(null, val);
    }

    public void OnButtonYesClick()
    {
        // The caller's callback runs before Close, while the window is still open.
        this.sceneParams.onExchangeSuccess.Call();
        this.Close();
    }
}
