/*
 * Lays out the material icons for one material slot of an equipment, with its money cost, a table
 * offset and a reserve button. Data comes either from a section's MaterialDataList with a click
 * callback, or straight from an equipment, in which case only material number 1 is shown with
 * fresh hero records and no callback. UpdateDisplay shows one icon per material and refreshes the
 * reserve sprite. It also stores whether any reservable quest drops a listed material hero, and
 * OnClickReserveButton relies on that stored flag.
 */
using UnityEngine;
using System.Collections.Generic;
using Niku.Models.Data;
using System;

public class OpeMaterialPanel : Beltelio.Scene.BaseScript {
	[SerializeField] private List<OpeMaterialIcon> materialIconList;
	[SerializeField] private Transform table;
	[SerializeField] private UIPanel panel;
	[SerializeField] private UILabel cost;
	[SerializeField] private UISprite reserveSprite;

	private List<OperationSectionData.SelectedMaterialData> selectedMaterial;
	private int equipmentMaterialNumber;

	private bool isDroppableIdExists = false;
	
	/// <summary>
	/// Read from the manager on every access, so the reserve checks follow whichever section data
	/// it currently holds.
	/// </summary>
	private OperationSectionData sectionData {
		get { return SectionDataManager.instance.operationSectionData; }
	}

	/// <summary>
	/// True when a cached notification has id_1 equal to the selected equipment id and id_2 equal
	/// to this panel's material number, compared as strings; e.g. equipment 12 and material 1 match
	/// id_1 "12" and id_2 "1".
	/// </summary>
	private bool isReserved {
		get {
			var notifDatas = LocalNotificationHelper.opeCachedHeroReserveNotification;
			foreach (var data in notifDatas) {
				var isSameEquipmentId = data.id_1 == sectionData.selectedEquipmentData.id.ToString();
				var isSameMaterialNumber = data.id_2 == equipmentMaterialNumber.ToString();
				if (isSameEquipmentId && isSameMaterialNumber) return true;
			}
			return false;
		}
	}

	public void SetPanelData(OperationSectionData.MaterialDataList materialDataList, Action<EquipmentMaterialData, PlayerHeroData> onClickMaterialIcon) {
		selectedMaterial = materialDataList.materials;
		equipmentMaterialNumber = materialDataList.materialNumber;
		UpdateDisplay(onClickMaterialIcon);
	}

	public void SetPanelData(EquipmentData equipmentData) {
		selectedMaterial = new List<OperationSectionData.SelectedMaterialData>();
		OperationSectionData.SelectedMaterialData materialData = null;
		// Only entries with equipmentMaterialNumber 1 are kept; all others are skipped.
		for (var i = 0; i < equipmentData.equipmentMaterialsData.Count; i++) {
			if (equipmentData.equipmentMaterialsData[i].equipmentMaterialNumber == 1) {
				materialData = new OperationSectionData.SelectedMaterialData();
				materialData.equipmentMaterialData = equipmentData.equipmentMaterialsData[i];
				// A new PlayerHeroData is attached so each icon receives a hero object rather than
				// null.
				materialData.playerHeroData = new PlayerHeroData();
				selectedMaterial.Add(materialData);
			}
		}
		UpdateDisplay(null);
	}

	private void UpdateDisplay(Action<EquipmentMaterialData, PlayerHeroData> onClickMaterialIcon = null) {
		// Every icon is hidden first so icons left from a longer previous list don't stay visible;
		// selectedMaterial must not outnumber materialIconList.
		for (var i = 0; i < materialIconList.Count; i++) materialIconList[i].gameObject.SetActive(false);
		for (var i = 0; i < selectedMaterial.Count; i++) {
			materialIconList[i].gameObject.SetActive(true);
			var player = selectedMaterial[i].playerHeroData;
			materialIconList[i].SetIcon(selectedMaterial[i].equipmentMaterialData, player, onClickMaterialIcon);
		}

		if (cost != null) {
			// The cost comes from the first material's equipment money, and is "0" for an empty
			// list.
			cost.text = selectedMaterial.Count > 0 ? selectedMaterial[0].equipmentMaterialData.equipmentData.money.ToString() : "0";
		}
		// Shifts the table left 60 units per material, e.g. 3 materials give x = -180.
		if (table != null) table.localPosition = new Vector3(-60 * selectedMaterial.Count, 0, 0);
		// Forces the panel to refresh after the icons and table have changed.
		if (panel != null) panel.Invalidate(true);
		if (reserveSprite != null) {
			SetReserveButton();
		}
	}
	private void OpenReserveWarningWindow() {
		MessageWindowScene.Open("注意", "\n対象のバトルがない為、予約できません。",
			new Button.Params("OK", null));
	}
	
	private void SetReserveButton() {
		if (equipmentMaterialNumber == 1) {
			reserveSprite.transform.parent.gameObject.SetActive(true);
			reserveSprite.spriteName = isReserved ? "btn_reserveNow" : "btn_reserve";
			// True if any quest not flagged isUnreservable contains a droppable id equal to the
			// heroId of any shown material.
			isDroppableIdExists = QuestData.GetDataList().Exists(aData =>
				selectedMaterial.Exists(aMaterial => aData.ContainsDroppableId(aMaterial.equipmentMaterialData.heroId)) && !aData.isUnreservable
			);
		} else {
			reserveSprite.transform.parent.gameObject.SetActive(false);
		}
	}

	public void OnClickReserveButton() {
		// Uses the equipment and material number held in section data, not this panel's fields,
		// and hands over SetReserveButton along with a callback that resets all local push
		// notifications.
		if (isDroppableIdExists) {
			OpeReserveWindowScene.Open(sectionData.selectedEquipmentData,
				sectionData.selectedMaterialNumber,
				() => { LocalNotificationHelper.ResetAllLocalPushNotification(); },
				SetReserveButton,
				false
				);
		}
		else {
			OpenReserveWarningWindow();
		}
	}
}
