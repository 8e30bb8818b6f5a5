/*
 * Shows a debug picker for special data. ReloadData copies, filters by isDebug and sorts the
 * special debug list into the list container. A click stores the row, and UpdateDisplay prints the
 * resolved special. The value handed back is looked up from the clicked row's assetId plus the
 * rank and enemy flag held in currentSpecialRankData, so the same row yields a different variant
 * once the rank selection changes.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Niku.Models.Data;
using Valtetec.Models.Data;

public class DebugSpecialSelectWindowScene : DebugDataSelectWindowScene
{	
	/// <summary>
	/// Last clicked row, starting as SpecialDataGenerated.Null until a click.
	/// </summary>
	SpecialData tempSpecialData = SpecialDataGenerated.Null;
	
	/// <summary>
	/// Looked up again on each read, so it always matches the current rank and enemy choice.
	/// </summary>
	SpecialData selectedSpecialData
	{
		get {
			var assetId = tempSpecialData.assetId;
			var rank = currentSpecialRankData.rank;
			var isEnemy = currentSpecialRankData.isEnemy;
			return SpecialData.GetDataByParams(assetId, rank, isEnemy);
		}
	}
	
	public static new bool existsActive {
		get {
			return SceneRoot.sceneManager.IsActive<DebugSpecialSelectWindowScene>();
		}
	}
	
	public static void Open(Action<object> onInvoke, Action onCancel)
	{
		var sceneParams = new SceneParams();
		sceneParams.onInvoke = onInvoke;
		sceneParams.onCancel = onCancel;
		SceneRoot.sceneManager.AddScene<DebugSpecialSelectWindowScene>(null, sceneParams);
	}
	
	protected override object selectedData {
		get {
			return this.selectedSpecialData;
		}
	}
	
	// ----------------------------- override methods
	
	protected override void ReloadData()
	{
		Debug.Log(this.name + "#ReloadData -in-");
		
		this.listContainer.Clear();
		
		// Copied so that filtering and sorting leave debugDataList intact; only rows whose isDebug
		// equals isUseDebugData remain.
		var dataList = new List<SpecialData>(SpecialData.debugDataList);
		dataList.RemoveAll(aData => aData.isDebug != this.isUseDebugData);
		
		if (this.currentSortMode == SortMode.AssetIdASC) {
			// Subtraction comparer: assetId 10 against 4 gives 6, so 4 sorts first; the DESC
			// branches swap the operands.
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
		listContainer.SetDataList(resultList, OnClickListItem);
		listContainer.LoadScrollPosition();

		// Refreshed here so the label shows the current selection even before any row is clicked.
		this.UpdateDisplay();
	}

	protected override void UpdateDisplay()
	{
		this.descriptionLabel.text = this.selectedSpecialData.GetDumpedText();
	}
	
	void OnClickListItem(ListItemParam param)
	{
		var aData = (SpecialData)param.itemValue;
		this.tempSpecialData = aData;
		this.UpdateDisplay();
	}
}
