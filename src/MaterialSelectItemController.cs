/*
 * Lets the player choose how many copies of one owned hero to use as material. SetData parents the
 * controller onto a grid icon and takes copies already recorded in the section's material
 * dictionary out of the available list. The plus and minus buttons then move entries between the
 * available and selected lists and notify the caller. UpdateDisplay recounts selections from the
 * dictionary, and removing the last one calls Reset, which hides the controller under its default
 * parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Niku.Models.Data;
using UnityEngine;

public class MaterialSelectItemController : MonoBehaviour
{
	/// <summary>
	/// True while owned copies exceed selected ones and the section's material limit is not
	/// reached; e.g. 3 owned with 3 selected gives false.
	/// </summary>
	private bool CanAddItem
	{
		get
		{
			return this.possessionCount > this.selectCount && !this.sectionData.isMaterialCountMax;
		}
	}

	public void SetData(AbstractSectionData sectionData, PlayerHeroGridIcon playerHeroGridIcon, List<PlayerHeroData> playerHeroDataList, int tabIndex, Action<PlayerHeroData> onClickPlusButton = null, Action<PlayerHeroData, bool> onClickMinusButton = null)
	{
		this.sectionData = sectionData;
		base.gameObject.SetActive(true);
		this.playerHeroData = playerHeroGridIcon.playerHeroData;
		this.noMoneyObject.SetActive(sectionData.IsNoMoney(this.playerHeroData));
		this.playerHeroDataList = playerHeroDataList;
		// popPlayerHeroDataList then refers to the dictionary's list for this heroId, and its
		// copies leave the available list so they cannot be chosen twice.
		if (sectionData.materialDataDictionary.ContainsKey(this.playerHeroData.heroId))
		{
			this.popPlayerHeroDataList = sectionData.materialDataDictionary[this.playerHeroData.heroId];
			foreach (PlayerHeroData playerHeroData in this.popPlayerHeroDataList)
			{
				this.playerHeroDataList.Remove(playerHeroData);
			}
		}
		base.gameObject.transform.parent = playerHeroGridIcon.transform;
		base.gameObject.transform.localPosition = Vector2.zero;
		base.gameObject.transform.localScale = Vector2.one;
		this.playerHeroIcon.transform.localPosition = Vector2.zero;
		this.playerHeroIcon.SetPlayerHeroData(this.playerHeroData, false, false);
		this.possessionCount = this.playerHeroIcon.playerHeroData.possessionCount;
		this.possessionCountLabel.text = "×" + this.possessionCount;
		this.onClickPlusButton = onClickPlusButton;
		this.onClickMinusButtonInRemoveFlag = onClickMinusButton;
		this.SetHeroTypeCountLabel(this.playerHeroData);
		// selectCount still holds its earlier value, 0 after Reset, so a freshly shown controller
		// tries to select one copy at once.
		if (this.selectCount == 0)
		{
			this.OnClickPlusButton();
		}
		this.UpdateDisplay();
	}

	public void SetHeroTypeCountLabel(PlayerHeroData playerHeroData)
	{
		if (base.gameObject.activeSelf)
		{
			this.heroTypeCountLabel.text = this.sectionData.GetMaterialIndex(playerHeroData).ToString();
		}
	}

	public void OnClickBlackShield()
	{
		this.Reset();
	}

	public void OnClickPlusButton()
	{
		if (!this.CanAddItem || this.playerHeroDataList.Count == 0)
		{
			return;
		}
		if (!this.sectionData.IsTypeSelectMax && !this.sectionData.Contains(this.playerHeroData))
		{
			this.UpdateDisplay();
			return;
		}
		// The next copy is checked for affordability before it is removed, so lacking money leaves
		// both lists unchanged.
		PlayerHeroData playerHeroData = this.playerHeroDataList.FirstOrDefault<PlayerHeroData>();
		if (playerHeroData != null && this.sectionData.IsNoMoney(playerHeroData))
		{
			this.UpdateDisplay();
			return;
		}
		playerHeroData = this.playerHeroDataList.Pop<PlayerHeroData>();
		this.popPlayerHeroDataList.Add(playerHeroData);
		this.onClickPlusButton.Call(playerHeroData);
		this.UpdateDisplay();
	}

	public void OnClickMinusButton()
	{
		if (this.popPlayerHeroDataList.Count == 0)
		{
			return;
		}
		// The copy goes back to the available list and leaves the section's dictionary; the
		// callback flag is true once no selected copy remains.
		PlayerHeroData playerHeroData = this.popPlayerHeroDataList.Pop<PlayerHeroData>();
		this.playerHeroDataList.Push(playerHeroData);
		if (this.sectionData.materialDataDictionary.ContainsKey(playerHeroData.heroId))
		{
			this.sectionData.materialDataDictionary[playerHeroData.heroId].Remove(playerHeroData);
		}
		this.onClickMinusButtonInRemoveFlag.Call(playerHeroData, this.popPlayerHeroDataList.Count == 0);
		this.UpdateDisplay();
		// Zero after the recount means this hero is no longer used, so the controller is reset and
		// hidden.
		if (this.selectCount == 0)
		{
			this.OnClickBlackShield();
		}
	}

	public void Reset()
	{
		this.playerHeroData = null;
		this.playerHeroDataList = null;
		// A new list is made rather than clearing the old one, which SetData may have shared with
		// the section's dictionary.
		this.popPlayerHeroDataList = new List<PlayerHeroData>();
		this.selectCount = 0;
		this.onClickPlusButton = null;
		this.onClickMinusButtonInRemoveFlag = null;
		base.gameObject.transform.parent = this.defaultPositionParent.transform;
		base.gameObject.SetActive(false);
		this.minusLongPressButton.Reset();
		this.plusLongPressButton.Reset();
	}

	private int GetSelectedCount(PlayerHeroData playerHeroData)
	{
		int result = 0;
		if (this.sectionData.materialDataDictionary.ContainsKey(playerHeroData.heroId))
		{
			result = this.sectionData.materialDataDictionary[playerHeroData.heroId].Count;
		}
		return result;
	}

	private void UpdateDisplay()
	{
		this.selectCount = this.GetSelectedCount(this.playerHeroData);
		this.selectedCountLabel.text = this.selectCount.ToString();
		// The sprite needs both affordability and CanAddItem, but the collider follows CanAddItem
		// alone, so an unaffordable button stays clickable with the off sprite.
		this.plusButton.spriteName = ((!this.sectionData.IsNoMoney(this.playerHeroData) && this.CanAddItem) ? "btn_+" : "btn_+_off");
		this.plusButtonCollider.enabled = this.CanAddItem;
		this.noMoneyObject.SetActive(this.sectionData.IsNoMoney(this.playerHeroData));
	}

	private const string PLUS_BUTTON_ON_NAME = "btn_+";

	private const string PLUS_BUTTON_OFF_NAME = "btn_+_off";

	[SerializeField]
	private UILabel possessionCountLabel;

	[SerializeField]
	private UILabel selectedCountLabel;

	[SerializeField]
	private UILabel heroTypeCountLabel;

	[SerializeField]
	private PlayerHeroIcon playerHeroIcon;

	[SerializeField]
	private UISprite plusButton;

	[SerializeField]
	private BoxCollider plusButtonCollider;

	[SerializeField]
	private GameObject defaultPositionParent;

	[SerializeField]
	private LongPressButton plusLongPressButton;

	[SerializeField]
	private LongPressButton minusLongPressButton;

	[SerializeField]
	private GameObject noMoneyObject;

	private PlayerHeroData playerHeroData;

	private List<PlayerHeroData> playerHeroDataList;

	private List<PlayerHeroData> popPlayerHeroDataList = new List<PlayerHeroData>();

	private int possessionCount;

	private int selectCount;

	private Action<PlayerHeroData> onClickPlusButton;

	private Action<PlayerHeroData, bool> onClickMinusButtonInRemoveFlag;

	private AbstractSectionData sectionData;
}
