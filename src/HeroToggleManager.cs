/*
 * Tracks which hero tab is selected and holds badge counts. Awake turns on only the toggles
 * matching initialSelectedType and records that selection through SetHeroToggleType and
 * OnValueChange. Later toggle changes go through OnValueChange, which updates the selection and
 * notifies onChangeToggle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Beltelio;
using Beltelio.Scene;
using UnityEngine;

public class HeroToggleManager : BaseScript
{
	
	private HeroToggleItem selectedListItem;
	[SerializeField] List<HeroToggleItem>toggleList;
	private HeroToggleItem.tabSelectedType selectedType = HeroToggleItem.tabSelectedType.Hero;
	public HeroToggleItem.tabSelectedType initialSelectedType = HeroToggleItem.tabSelectedType.Hero;

	public HeroToggleItem SelectedToggle
	{
		get { return selectedListItem;}
	}

	public int GetSelectIndex
	{
		// Returns the enum's numeric value, 1 to 4, not the tab's position in toggleList.
		get { return (int)selectedType;}
	}

	public HeroToggleItem.tabSelectedType GetSelectType
	{
		get { return selectedType;}
	}

	public bool IsHeroSelected
	{
		get { return GetSelectType == HeroToggleItem.tabSelectedType.Hero;}
	}

	public bool IsEnhancementMaterialSelected
	{
		get { return GetSelectType == HeroToggleItem.tabSelectedType.EnhancementMaterial;}
	}

	public bool IsSaleMaterialSelected
	{
		get { return GetSelectType == HeroToggleItem.tabSelectedType.Sale;}
	}

	public bool IsAwakingMaterialSelected
	{
		get { return GetSelectType == HeroToggleItem.tabSelectedType.AwakeMaterial;}
	}

	public override void Awake()
	{
		base.Awake();
		for(int i=0;i<toggleList.Count;i++)
		{
			// Every toggle whose type equals the initial type is switched on, so duplicates would
			// all be on.
			toggleList[i].value = (initialSelectedType == toggleList[i].myType);
		}
		SetHeroToggleType(initialSelectedType);
	}
	
	public void SetToggleCount(int count)
	{
		if(selectedListItem != null)
		{
			selectedListItem.SetBadgeCount(count);
		}
	}

	public void SetToggleCount(HeroToggleItem.tabSelectedType type,int count)
	{
		// Uses the first toggle with that type. If no toggle has it, nothing changes.
		HeroToggleItem toggle = toggleList.FirstOrDefault(f => f.myType == type);
		if(toggle != null)
		{
			toggle.SetBadgeCount(count);
		}
	}

	public void ResetToggleCount()
	{
		foreach (HeroToggleItem toggle in toggleList)
		{
			toggle.SetBadgeCount(0);
		}
	}
	
	public void SetHeroToggleType(HeroToggleItem.tabSelectedType type)
	{
		HeroToggleItem selectedItem = toggleList.FirstOrDefault(f=>f.myType == type);

		// The type must match an item in toggleList, because OnValueChange reads the item it is
		// given.
		this.OnValueChange(selectedItem);
	}

	public Action<bool> onChangeToggle;
	public void OnValueChange(HeroToggleItem selectedItem)
	{
		selectedItem.UpdateLabel();
		// Only a toggle that is now on changes the selection and fires onChangeToggle with false;
		// a toggle turning off just refreshes its label.
		if(selectedItem.value)
		{
			this.selectedType = selectedItem.myType;
			this.selectedListItem = selectedItem;

			onChangeToggle.Call(false);
		}
	}
}
