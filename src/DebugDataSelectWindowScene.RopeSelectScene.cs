/*
 * Shows a debug picker for rope data. ReloadData fills the list container from a copy of the rope
 * debug list. A click stores the row and refreshes the description label. Unlike the combo and
 * special pickers, the selection is the clicked row itself with no rank lookup, the list is not
 * filtered by isDebug, and it is sorted only by type.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Niku.Models.Data;

public class DebugRopeSelectWindowScene : DebugDataSelectWindowScene
{
	RopeData tempRopeData = RopeDataGenerated.Null;
	
	/// <summary>
	/// Returns the stored row unchanged, so the rank selection has no effect here.
	/// </summary>
	RopeData selectedRopeData
	{
		get {
			return this.tempRopeData;
		}
	}
	
	public static new bool existsActive {
		get {
			return SceneRoot.sceneManager.IsActive<DebugRopeSelectWindowScene>();
		}
	}
	
	public static void Open(Action<object> onInvokeClicked, Action onCancelClicked)
	{
		var sceneParams = new SceneParams();
		sceneParams.onInvoke = onInvokeClicked;
		sceneParams.onCancel = onCancelClicked;
		SceneRoot.sceneManager.AddScene<DebugRopeSelectWindowScene>(null, sceneParams);
	}
	
	protected override object selectedData {
		get {
			return this.selectedRopeData;
		}
	}
	
	// ----------------------------- override methods
	
	protected override void ReloadData()
	{
		Debug.Log(this.name + "#ReloadData -in-");
		
		listContainer.Clear();
		
		// Copied so that sorting does not reorder the shared debugDataList; the asset-id sort
		// modes leave the source order.
		var dataList = new List<RopeData>(RopeData.debugDataList);
		if (this.currentSortMode == SortMode.TypeASC) {
			dataList.Sort((dataA, dataB) => {
				// Ascending type: type 2 against 5 gives -3, so 2 comes first.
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

		this.UpdateDisplay();
	}

	protected override void UpdateDisplay()
	{
		this.descriptionLabel.text = this.selectedRopeData.GetDumpedText();
	}
	
	void OnClickListItem(ListItemParam param)
	{
		var aData = (RopeData)param.itemValue;
		this.tempRopeData = aData;
		this.UpdateDisplay();
	}
}
