/*
 * Builds a list row for one piece of equipment. SetUp takes the equipment from the row's
 * MaterialParameter value, shows a reserved marker when a cached reserve notification names that
 * equipment, and fills the embedded equipment panel. The confirm button opens the confirm window
 * for the same equipment.
 */
using UnityEngine;
using Niku.Models.Data;

public class OpeItemListItem : ListItemBase {

	/// <summary>
	/// Only equipmentData is read in this class; heroData is carried along with it.
	/// </summary>
	public class MaterialParameter {
		public EquipmentData equipmentData;
		public PlayerHeroData heroData;

		public MaterialParameter(EquipmentData equipmentData, PlayerHeroData heroData){
			this.equipmentData = equipmentData;
			this.heroData = heroData;
		}

	}
	
	[SerializeField] private OpeEquipmentPanel equipmentPanel;
	[SerializeField] private GameObject reserveGameObject;
	private MaterialParameter materialParameter;

	public override void SetUp(ListItemParam listItemParam) {
		base.SetUp(listItemParam);
		materialParameter = (MaterialParameter) listItemParam.itemValue;
		var equipmentData = materialParameter.equipmentData;

		// Notification ids are strings, so the equipment id is compared through ToString.
		var isReserved = LocalNotificationHelper.opeCachedHeroReserveNotification.Exists(aData => aData.id_1 == equipmentData.id.ToString());
		reserveGameObject.SetActive(isReserved);
		equipmentPanel.SetPanelData(equipmentData);

	}

	public void OnClickConfirmButton() {
		OperationItemConfirmWindowScene.Open(materialParameter.equipmentData);
	}
}
