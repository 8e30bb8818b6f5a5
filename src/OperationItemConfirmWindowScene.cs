/*
 * Popup showing an equipment's name, details, three result-tier effects and required materials.
 * Open stores the equipment in OperationHelper.confirmPopupData before adding the scene, and the
 * close button clears it. OperationItemSelectPageScene reopens the popup from that value when it
 * initializes, so the popup comes back after OnShowDetailPage closes it without clearing the
 * value.
 */
using Beltelio.Scene;
using Niku.Models.Data;
using UnityEngine;
using System;

public class OperationItemConfirmWindowScene : WindowSceneRoot {

	public class SceneParams : SceneParamsBase {
		public EquipmentData equipmentData;
    }
    //画面右侧的素材显示
    [UnityEngine.SerializeField] private OpeMaterialPanel materialPanel;
    //装备名称
    [UnityEngine.SerializeField] private UILabel nameLabel;
    //装备说明
    [UnityEngine.SerializeField] private UILabel detailLabel;
    //效果值
    [UnityEngine.SerializeField] private UILabel effectLabel;
    
    private SceneParams sceneParams { 
		get { return (SceneParams)_sceneParamsBase; }
		set { _sceneParamsBase = value; }
	}
	
	public override void InitWithParam(object sceneParams) {
		this.sceneParams = (SceneParams)sceneParams;
		
		UpdateDisplay();
	}

	protected override void BackKeyAction() {
		OnClickCloseButton();
	}
	
	private void UpdateDisplay() {
		nameLabel.text = sceneParams.equipmentData.name;
		detailLabel.text = sceneParams.equipmentData.detailDescription;
		var equipmentDataList = EquipmentItemData.GetDataListByEquipmentId(sceneParams.equipmentData.id);
		// Needs at least three item records for the equipment; entries 0, 1 and 2 fill the
		// success, great success and super success rows.
		effectLabel.text = string.Format("成功\u3000   ：{0}\n大成功   ：{1}\n超成功   ：{2}", 
			equipmentDataList[0].shortDescription,
			equipmentDataList[1].shortDescription,
			equipmentDataList[2].shortDescription);
		
		materialPanel.SetPanelData(sceneParams.equipmentData);
	}
	
    public static void Open(EquipmentData equipmentData) {
		OperationHelper.confirmPopupData = equipmentData;
		var	sceneParams = new SceneParams();
		sceneParams.equipmentData = equipmentData;
		SceneRoot.sceneManager.AddScene<OperationItemConfirmWindowScene>(null, sceneParams);
	}

    public void OnClickCloseButton() {
		Close();
        OperationHelper.confirmPopupData = null;
	}

    /// <summary>
    /// The action runs once closing completes, and confirmPopupData is deliberately left set.
    /// </summary>
    public void OnShowDetailPage(Action action) {
        sceneParams.onCloseComplete += action;
        Close();
    }

}
