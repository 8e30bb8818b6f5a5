/*
 * Fills a panel's name, type and description labels and icon for one piece of equipment, taken
 * either from a plain equipment record or from an item record that carries its own rank and texts.
 * Both setters reset the shared fields and then either draw the equipment or fall back to a greyed
 * "not equipped" display when the record is null or flagged isNull. Every UI reference is optional
 * and is checked before use.
 */
using UnityEngine;
using Niku.Models.Data;

public class OpeEquipmentPanel : Beltelio.Scene.BaseScript {
	[SerializeField] private UILabel nameLabel;
	[SerializeField] private UILabel typeLabel;
	[SerializeField] private UILabel descriptionLabel;
	[SerializeField] private UITexture itemTexture;
	private EquipmentData equipmentData;
	private EquipmentItemData equipmentItemData;
	private int equipmentRank;
	
	
	/// <summary>
	/// Clearing the item record and rank makes UpdateDisplay use the equipment's own texts, with
	/// rank 0 raised to 1 by Mathf.Max.
	/// </summary>
	public void SetPanelData(EquipmentData equipmentData) {
		this.equipmentData = equipmentData;
		equipmentItemData = null;
		equipmentRank = 0;
		UpdateDisplay();
	}

	/// <summary>
	/// equipmentData and rank are read before the isNull check, so the argument itself must not be
	/// null.
	/// </summary>
	public void SetPanelData(EquipmentItemData equipmentItemData) {
		this.equipmentItemData = equipmentItemData;
		equipmentData = equipmentItemData.equipmentData;
		equipmentRank = equipmentItemData.rank;

		if (equipmentItemData.isNull) SetNotEquippedDisplay();
		else UpdateDisplay();
	}

	/// <summary>
	/// The icon's parent is toggled only while real equipment is shown, so the icon hidden by the
	/// not-equipped display stays hidden.
	/// </summary>
	public void TryToSetActiveIcon(bool isActive) {
		if(itemTexture != null && equipmentData != null && !equipmentData.isNull) {
			itemTexture.transform.parent.gameObject.SetActive(isActive);
		}
	}

	private void UpdateDisplay() {
		if (equipmentData == null || equipmentData.isNull) {
			SetNotEquippedDisplay();
			return;
		}
		if (nameLabel != null) {
			// The item's name is used only for a non-null item that isn't flagged isNull;
			// otherwise the equipment's name is shown.
			if (equipmentItemData != null && !equipmentItemData.isNull) nameLabel.text = equipmentItemData.name;
			else nameLabel.text = equipmentData.name;
		}

		// With an item record its short description is used; otherwise the rank text, e.g. rank 0
		// becomes GetItemDescriptionByRank(1, true).
		if (typeLabel != null) typeLabel.text = equipmentItemData != null ? equipmentItemData.shortDescription : equipmentData.GetItemDescriptionByRank(Mathf.Max(1, equipmentRank), true);
		if (descriptionLabel != null) descriptionLabel.text = equipmentItemData != null? equipmentItemData.longDescription : equipmentData.GetItemDescriptionByRank(Mathf.Max(1, equipmentRank), false);

		if (itemTexture != null) {
			// The parent is reactivated because the not-equipped display deactivates it.
			itemTexture.transform.parent.gameObject.SetActive(true);
			itemTexture.SetEquipmentIconTexture(equipmentData.id,true);
		}
	}

	private void SetNotEquippedDisplay() {
		// The leading bracket tag colours the "no item equipped" notice grey.
		if (nameLabel != null)
			nameLabel.text = "[7F7F7FFF]アイテムが装着されていません";

		if (typeLabel != null) typeLabel.text = string.Empty;
		if (descriptionLabel != null) descriptionLabel.text = string.Empty;

		if (itemTexture != null) {
			itemTexture.transform.parent.gameObject.SetActive(false);
		}
	}
}
