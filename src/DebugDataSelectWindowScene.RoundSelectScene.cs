/*
 * Lets a debug user move the current battle to another round. The list shows the round data of the
 * current battle section. A click records the row index and writes the target round into the
 * label. OK stores that index in StageDataManager.Instance.NowRoundInt, tells the battle sequence
 * to drop enemy HP, and closes. The list is filled straight from InitWithParam, with no sorting,
 * toggles, filtering or scroll restore.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Niku.Models.Data;

public class DebugRoundSelectWindowScene : DebugDataSelectWindowScene
{
	public static new bool existsActive {
		get {
			return SceneRoot.sceneManager.IsActive<DebugRoundSelectWindowScene>();
		}
	}
	
	public static void Open(Action<object> onInvokeClicked, Action onCancelClicked)
	{
		var sceneParams = new SceneParams();
		sceneParams.onInvoke = onInvokeClicked;
		sceneParams.onCancel = onCancelClicked;
		SceneRoot.sceneManager.AddScene<DebugRoundSelectWindowScene>(null, sceneParams);
	}
	
	/// <summary>
	/// Hands back the whole round list of the battle section, not one row.
	/// </summary>
	protected override object selectedData {
		get {
			return this.stageRoundDataList;
		}
	}
	
	/// <summary>
	/// Zero-based index of the last clicked row; it stays 0 if nothing was clicked, so OK then
	/// picks the first round.
	/// </summary>
	int selectIndex{get;set;}
	
	List<RoundData> stageRoundDataList{
		get{
			return SceneRoot.sectionDataManager.battleSectionData.roundDataList;
		}
	}
	
	/// <summary>
	/// Stores the params and fills the list right away.
	/// </summary>
	public override void InitWithParam(object sceneParams)
	{
		this.sceneParams = (SceneParams)sceneParams;
		this.ReloadData();
	}
	
	// ----------------------------- override methods
	
	protected override void ReloadData()
	{	
		listContainer.Clear();
		
		var dataList = new List<RoundData>(this.stageRoundDataList);
		var resultList = dataList.Select(aData => (AbstractEntity)aData).ToList();
		
		listContainer.SetDataList(resultList, OnClickListItem);
	}

	/// <summary>
	/// Left empty because OnClickListItem writes the label itself.
	/// </summary>
	protected override void UpdateDisplay()
	{
	}
	
	public override void SetupToggles ()
	{}
	
	public void OnClickOkButton()
	{	
		this.onCloseAction = () => {
			this.sceneParams.onInvoke.Call(this.selectedData);
		};
		// The zero-based row index is used as the round number unchanged; EnemyHpDelete is then
		// sent with false to the battle sequence's GameObject before closing.
		StageDataManager.Instance.NowRoundInt=selectIndex;
		
		(SeqBattle.Instance).gameObject.SendMessage("EnemyHpDelete",false);
		this.Close();
	}
	
	/// <summary>
	/// Closes without touching NowRoundInt or enemy HP.
	/// </summary>
	public void OnClickCancelButton()
	{
		this.onCloseAction = () => {
			this.sceneParams.onInvoke.Call(this.selectedData);
		};
		this.Close();
	}
	void OnClickListItem(ListItemParam param)
	{
		Debug.Log(param.index.ToString());
		// The label shows the 1-based round number: a click on index 2 reads round 3.
		descriptionLabel.text="ラウンド"+(param.index+1)+"に移動する";
		selectIndex=param.index;
		this.UpdateDisplay();
	}

}
