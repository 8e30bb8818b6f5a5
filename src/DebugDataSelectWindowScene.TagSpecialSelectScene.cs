/*
 * Shows a debug picker for tag-special data. ReloadData copies, filters by isDebug and sorts the
 * tag-special debug list into the list container. A click stores the row, and UpdateDisplay prints
 * the resolved entry. The result is looked up from the clicked row's assetId and isMain together
 * with the rank and enemy flag in currentSpecialRankData. A main and a non-main row with the same
 * assetId therefore resolve to different entries, and a rank change alters the result without a
 * new click.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Niku.Models.Data;
using Valtetec.Models.Data;

public class DebugTagSpecialSelectWindowScene : DebugDataSelectWindowScene
{	
	/// <summary>
	/// Last clicked row; it starts as TagSpecialDataGenerated.Null so the lookup below has an input
	/// before any click.
	/// </summary>
	TagSpecialData tempTagSpecialData = TagSpecialDataGenerated.Null;
	
	/// <summary>
	/// Resolved on every read instead of being cached, so it tracks the current rank selection.
	/// </summary>
	TagSpecialData selectedTagSpecialData
	{
		get {
			var assetId = tempTagSpecialData.assetId;
			var isMain = tempTagSpecialData.isMain;
			var rank = currentSpecialRankData.rank;
			var isEnemy = currentSpecialRankData.isEnemy;
			return TagSpecialData.GetDataByParams(assetId, isMain, rank, isEnemy);
		}
	}
	
	public static new bool existsActive {
		get {
			return SceneRoot.sceneManager.IsActive<DebugTagSpecialSelectWindowScene>();
		}
	}
	
	public static void Open(Action<object> onInvokeClicked, Action onCancelClicked)
	{
		var sceneParams = new SceneParams();
		sceneParams.onInvoke = onInvokeClicked;
		sceneParams.onCancel = onCancelClicked;
		SceneRoot.sceneManager.AddScene<DebugTagSpecialSelectWindowScene>(null, sceneParams);
	}
	
	protected override object selectedData {
		get {
			return this.selectedTagSpecialData;
		}
	}
	
	// ----------------------------- override methods
	
	protected override void ReloadData()
	{
		Debug.Log(this.name + "#ReloadData -in-");
		
		this.listContainer.Clear();
		
		// Copied so that filtering and sorting do not change the shared debugDataList; rows whose
		// isDebug differs from isUseDebugData are removed.
		var dataList = new List<TagSpecialData>(TagSpecialData.debugDataList);
		dataList.RemoveAll(aData => aData.isDebug != this.isUseDebugData);
		
		if (this.currentSortMode == SortMode.AssetIdASC) {
			// Ascending assetId by subtraction: 8 against 12 gives -4, so 8 comes first; unhandled
			// sort modes keep the source order.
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
		// Restoring the scroll only after SetDataList lets it apply to the new rows.
		listContainer.LoadScrollPosition();

		this.UpdateDisplay();
	}

	protected override void UpdateDisplay()
	{
		this.descriptionLabel.text = this.selectedTagSpecialData.GetDumpedText();
	}
	
	void OnClickListItem(ListItemParam param)
	{
		var aData = (TagSpecialData)param.itemValue;
		this.tempTagSpecialData = aData;
		this.UpdateDisplay();
	}
}
