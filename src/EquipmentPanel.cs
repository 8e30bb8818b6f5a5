/*
 * Shows a hero's equipment slots. UpdateDisplay flattens both slots when the hero can hold no
 * equipment, shows only the first slot for one, and shows both otherwise. It passes the list items
 * at the matching positions to the two icon panels. HeroDetailPanel also calls SetActiveIcon and
 * SetSlot2HeadTexture while it opens and closes its descriptions.
 */
using UnityEngine;
using Niku.Models.Data;
using System.Collections.Generic;

public class EquipmentPanel : AbstractSkillPanel
{
	[SerializeField]
    OpeEquipmentPanel equipmentIcon;
	[SerializeField]
    OpeEquipmentPanel equipmentIcon_2;
	[SerializeField]
	Transform slot1_parent;
	[SerializeField]
	Transform slot2_parent;

	[SerializeField]
	GameObject slot1BodyTexture1;
	[SerializeField]
	GameObject slot1BodyTexture2;
	[SerializeField]
	GameObject slot2HeadCloseTexture;
	[SerializeField]
	GameObject slot2HeadOpenTexture;

	/// <summary>
	/// A y scale of 0.0001 flattens a slot to hide it, and Vector3.one restores it.
	/// </summary>
	readonly Vector3 vectorZero = new Vector3(1, 0.0001f, 1);
	
	public override void UpdateDisplay()
	{
		List<EquipmentItemData> equipmentItemList = playerHeroData.equipmentItemListContainsNull;

		if(playerHeroData.maxEquipmentCount == 0) {
			slot1_parent.localScale = vectorZero;
			slot2_parent.localScale = vectorZero;
			return; 
		}
		if(playerHeroData.maxEquipmentCount == 1) {
			slot1_parent.localScale = Vector3.one;
			slot2_parent.localScale = vectorZero;
		}
		else {
			slot1_parent.localScale = Vector3.one;
			slot2_parent.localScale = Vector3.one;
		}

		if(playerHeroData.maxEquipmentCount == 1) {
			// Any maxEquipmentCount other than 0 or 1 takes the two-slot branch below and reads
			// index 1 of the list.
			EquipmentItemData equipmentItemData = equipmentItemList[0];
			equipmentIcon.SetPanelData(equipmentItemData);
			// Passing false shows the second body texture for the single-slot layout.
			SetSlot1BodyTexture(false);
		}
		else {
			equipmentIcon.SetPanelData(equipmentItemList[0]);
			equipmentIcon_2.SetPanelData(equipmentItemList[1]);
			SetSlot1BodyTexture(true);
		}
	}

	public void SetActiveIcon(bool isActive) {
		equipmentIcon.TryToSetActiveIcon(isActive);
		equipmentIcon_2.TryToSetActiveIcon(isActive);
	}

	public void SetSlot1BodyTexture(bool isShowSquare = true) {
		if (slot1BodyTexture1 != null && slot1BodyTexture2 != null) {
			slot1BodyTexture1.SetActive(isShowSquare);
			slot1BodyTexture2.SetActive(!isShowSquare);
		}
	}

	/// <summary>
	/// When isShowDescription is true, the open head texture shows and the closed one hides; false
	/// does the reverse.
	/// </summary>
	public void SetSlot2HeadTexture(bool isShowDescription) {
		if (slot2HeadOpenTexture != null && slot2HeadCloseTexture != null) {
			slot2HeadOpenTexture.SetActive(isShowDescription);
			slot2HeadCloseTexture.SetActive(!isShowDescription);
		}
	}
}
