/*
 * Draws one checkable row of the reservation list. SetUp stores the ItemParameter and draws the
 * hero name, quest name, colours and icon. The check state is the active flag of the toggle
 * object, so reading toggle always matches what is shown. Ticket quests hide the toggle, force it
 * off and ignore clicks; other clicks flip it and notify the owner through onClick.
 */
using System;
using Niku.Models.Data;
using UnityEngine;

public class QuestReserveCheckListItem : ListItemBase
{
	public class ItemParameter
	{
		public HeroData heroData;
		public QuestData questData;
		public bool toggleValue;
		public int materialIndex;
		public Action onClick;
	}

	[SerializeField]
	private UILabel heroNameLabel;
	[SerializeField]
	private UILabel questNameLabel;
	[SerializeField]
	private GameObject toggleGameObject;
	[SerializeField]
	private GameObject toggleParentObject;
	[SerializeField]
	private HeroIcon heroIcon;

	private ItemParameter itemParameter;
	/// <summary>
	/// Set from questData during UpdateDisplay; the window reads it to skip these rows when
	/// pre-checking.
	/// </summary>
	public bool isTicketQuest = false;


	public bool toggle
	{
		get { return toggleGameObject.activeSelf; }
		set { toggleGameObject.SetActive(value); }
	}

	/// <summary>
	/// Reads itemParameter, which is only assigned in SetUp.
	/// </summary>
	public int materialIndex
	{
		get { return itemParameter.materialIndex; }
	}

	public int questId
	{
		get { return itemParameter.questData.id; }
	}


	public override void SetUp (ListItemParam listItemParam)
	{
		base.SetUp (listItemParam);
		itemParameter = (ItemParameter)listItemParam.itemValue;

		UpdateDisplay();
	}

	private void UpdateDisplay()
	{
		heroNameLabel.text = itemParameter.heroData.name;
		questNameLabel.text = itemParameter.questData.name;
		isTicketQuest = itemParameter.questData.isTicketQuest;
		var frontColor = itemParameter.heroData.GetAttributeColor(true);
		heroNameLabel.color = frontColor;
		questNameLabel.color = frontColor;
		heroIcon.SetHeroData(itemParameter.heroData);

		if (isTicketQuest)
		{
			// 挑戦権クエストならトグルを強制オフ・トグルを非表示
			toggle = false;
			toggleParentObject.SetActive(false);
		}
		else
		{
			toggleParentObject.SetActive(true);
			toggle = itemParameter.toggleValue;
		}
	}

	public override void OnClick ()
	{
		if (isTicketQuest)
			return;

		toggle = !toggle;
		itemParameter.onClick.Call();
	}
}
