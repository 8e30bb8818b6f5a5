/*
 * Shows the equipment that the given hero is a material for, with its item descriptions for ranks
 * 3, 2 and 1 in that order. It returns whether anything is shown, which the window scene uses for
 * the category panel and for height layout.
 */
using UnityEngine;
using Niku.Models.Data;

public class QuestInfoOpePanel : MonoBehaviour
{
	[SerializeField]
	private OpeEquipmentPanel equipmentPanel;
	[SerializeField]
	private UILabel description_1;
	[SerializeField]
	private UILabel description_2;
	[SerializeField]
	private UILabel description_3;

	public bool UpdateDisplay(HeroData heroData)
	{
		// Takes the first material entry whose heroId matches. When there is none, the panel is
		// hidden and false is returned.
		EquipmentMaterialData equipmentMaterialData = EquipmentMaterialData.GetDataList().Find(aData => aData.heroId == heroData.id);

		bool isNullMiaterial = equipmentMaterialData == null;

		gameObject.SetActive(!isNullMiaterial);

		if (isNullMiaterial)
		{
			return false;
		}

		EquipmentData equipmentData = equipmentMaterialData.equipmentData;

		transform.localScale = new Vector3(1, 1, 1);
		equipmentPanel.SetPanelData(equipmentData);
		description_1.text = "：" + equipmentData.GetItemDescriptionByRank(3, true);
		description_2.text = "：" + equipmentData.GetItemDescriptionByRank(2, true);
		description_3.text = "：" + equipmentData.GetItemDescriptionByRank(1, true);

		return true;
	}
}
