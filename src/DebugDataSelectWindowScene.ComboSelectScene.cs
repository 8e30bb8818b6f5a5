/*
 * Shows a debug picker for combo data. ReloadData copies, filters and sorts the combo debug list
 * into the list container. A click stores the row, and UpdateDisplay prints the resolved combo.
 * The value handed back is looked up from the clicked row's id and type plus the rank and enemy
 * flag in the base class's currentSpecialRankData, so changing the rank changes the result without
 * a new click.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Niku.Models.Data;

public class DebugComboSelectWindowScene : DebugDataSelectWindowScene
{
	
	/// <summary>
	/// Last clicked row; it starts as ComboDataGenerated.Null, so the getter below has an input
	/// before any click.
	/// </summary>
	ComboData tempComboData = ComboDataGenerated.Null;
	
	/// <summary>
	/// Re-resolved on every read, so it always follows the current rank selection rather than
	/// caching a lookup.
	/// </summary>
	ComboData selectedComboData
	{
		get {
			var assetId = tempComboData.id;
			var type = tempComboData.type;
			var specialRank = currentSpecialRankData.rank;
			var isEnemy = currentSpecialRankData.isEnemy;
			return ComboData.GetDataByParams(assetId, type, specialRank, isEnemy);
		}
	}
	
	/// <summary>
	/// Hides the base static so callers ask the scene manager about this concrete scene type.
	/// </summary>
	public static new bool existsActive {
		get {
			return SceneRoot.sceneManager.IsActive<DebugComboSelectWindowScene>();
		}
	}
	
	public static void Open(Action<object> onInvokeClicked, Action onCancelClicked)
	{
		var sceneParams = new SceneParams();
		sceneParams.onInvoke = onInvokeClicked;
		sceneParams.onCancel = onCancelClicked;
		SceneRoot.sceneManager.AddScene<DebugComboSelectWindowScene>(null, sceneParams);
	}
	
	protected override object selectedData {
		get {
			return this.selectedComboData;
		}
	}
	
	// ----------------------------- override methods
	
	protected override void ReloadData()
	{
		Debug.Log(this.name + "#ReloadData -in-");
		
		this.listContainer.Clear();
		
		// Copied so that RemoveAll and Sort leave the shared debugDataList untouched; only rows
		// whose isDebug matches isUseDebugData stay.
		var dataList = new List<ComboData>(ComboData.debugDataList);
		dataList.RemoveAll(aData => aData.isDebug != this.isUseDebugData);
		
		if (this.currentSortMode == SortMode.AssetIdASC) {
			// Subtraction gives the order: assetId 3 against 7 yields -4, so 3 sorts first. Sort
			// modes not handled here keep the source order.
			dataList.Sort((dataA, dataB) => {
				return dataA.assetId - dataB.assetId;
			});
		} else if (this.currentSortMode == SortMode.AssetIdDESC) {
			dataList.Sort((dataA, dataB) => {
				return dataB.assetId - dataA.assetId;
			});
		} else if (this.currentSortMode == SortMode.TypeASC) {
			dataList.Sort((dataA, dataB) => {
				return dataA.type - dataB.type;
			});
		} else if (this.currentSortMode == SortMode.TypeDESC) {
			dataList.Sort((dataA, dataB) => {
				return dataB.type - dataA.type;
			});
		}
		
		var resultList = dataList.Select(aData => (AbstractEntity)aData).ToList();
		// Scroll position is restored only after the new rows are set, and the label is refreshed
		// so it shows the current selection.
		listContainer.SetDataList(resultList, OnClickListItem);
		listContainer.LoadScrollPosition();

		this.UpdateDisplay();
	}

	protected override void UpdateDisplay()
	{
		this.descriptionLabel.text = this.selectedComboData.GetDumpedText();
	}
	
	void OnClickListItem(ListItemParam param)
	{
		var aData = (ComboData)param.itemValue;
		this.tempComboData = aData;
		this.UpdateDisplay();
	}
}
