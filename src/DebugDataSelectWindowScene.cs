/*
 * Lists master data in a debug window and hands the chosen entry back through the scene params'
 * callbacks. A subclass supplies selectedData, ReloadData and UpdateDisplay. InitWithParam stores
 * the params, wires the toggles, shows the rank and loads the list. The sort and debug-data
 * toggles rebuild the list with ReloadData, while the enemy toggle and the rank buttons only call
 * UpdateDisplay. OK and cancel set onCloseAction before Close, so each callback runs once the
 * window has closed.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using Niku.Models.Data;

/// <summary>
/// Base of the debug windows that list master data rows (DebugDataSelectWindowScene.*Scene.cs):
/// a list, a description label, sort toggles, a debug-data toggle and the special rank and enemy
/// flag that the variant lookups read. OK hands the selected data to onInvoke, cancel calls onCancel.
/// </summary>
public abstract class DebugDataSelectWindowScene : WindowSceneRoot
{
	public enum SortMode { AssetIdASC, AssetIdDESC, TypeASC, TypeDESC }

	public class SceneParams : WindowSceneRoot.SceneParamsBase {
		public Action<object> onInvoke;
		public Action onCancel;
	}

	/// <summary>
	/// The rank starts at 1 and the down button never takes it below 1.
	/// </summary>
	public class SpecialRankData {
		public int rank = 1;
		public bool isEnemy = false;
	}

	[SerializeField]
	protected ListContainer listContainer = null;
	[SerializeField]
	protected UILabel descriptionLabel = null;
	// One toggle a SortMode, in the enum's order.
	[SerializeField]
	protected UIToggle[] sortToggles = new UIToggle[0];
	[SerializeField]
	protected UIToggle debugDataToggle = null;
	[SerializeField]
	protected UIToggle enemyToggle = null;
	[SerializeField]
	protected UILabel rankLabel = null;

	protected SortMode currentSortMode = SortMode.AssetIdASC;
	protected bool isUseDebugData = false;
	/// <summary>
	/// This one instance is changed by the enemy toggle and the rank buttons, and the subclass
	/// reads it when it redraws.
	/// </summary>
	protected SpecialRankData currentSpecialRankData = new SpecialRankData();

	protected SceneParams sceneParams {
		get { return (SceneParams)this._sceneParamsBase; }
		set { this._sceneParamsBase = value; }
	}

	public static bool existsActive {
		get {
			return sceneManager.IsActive<DebugDataSelectWindowScene>();
		}
	}

	protected abstract object selectedData { get; }

	protected abstract void ReloadData();

	protected abstract void UpdateDisplay();

	/// <summary>
	/// The list loads last, after the toggles and the rank label have their starting state.
	/// </summary>
	public override void InitWithParam(object sceneParams)
	{
		this.sceneParams = (SceneParams)sceneParams;
		this.SetupToggles();
		this.UpdateRankLabel();
		this.ReloadData();
	}

	public virtual void SetupToggles()
	{
		for (int i = 0; i < this.sortToggles.Length; i++) {
			// The loop index is copied into locals so that each handler keeps its own mode and
			// toggle.
			var sortMode = (SortMode)i;
			var toggle = this.sortToggles[i];
			// The value is set before the handler is added, so setting it here does not trigger a
			// reload.
			toggle.value = sortMode == this.currentSortMode;
			EventDelegate.Add(toggle.onChange, () => {
				// The toggle that is switching off, or a click on the mode already in use, changes
				// nothing.
				if (toggle.value && this.currentSortMode != sortMode) {
					this.currentSortMode = sortMode;
					// The scroll position is saved before the list is rebuilt for the new order.
					this.listContainer.SaveScrollPosition();
					this.ReloadData();
				}
			});
		}
		// The debug-data and enemy toggles are optional, and a null one is skipped.
		if (this.debugDataToggle != null) {
			this.debugDataToggle.value = this.isUseDebugData;
			EventDelegate.Add(this.debugDataToggle.onChange, () => {
				if (this.isUseDebugData != this.debugDataToggle.value) {
					this.isUseDebugData = this.debugDataToggle.value;
					this.ReloadData();
				}
			});
		}
		if (this.enemyToggle != null) {
			this.enemyToggle.value = this.currentSpecialRankData.isEnemy;
			EventDelegate.Add(this.enemyToggle.onChange, () => {
				// The enemy flag affects only the display, so the list is not reloaded.
				this.currentSpecialRankData.isEnemy = this.enemyToggle.value;
				this.UpdateDisplay();
			});
		}
	}

	void UpdateRankLabel()
	{
		if (this.rankLabel != null) {
			this.rankLabel.text = this.currentSpecialRankData.rank.ToString();
		}
	}

	public void OnClickRankUpButton()
	{
		this.currentSpecialRankData.rank++;
		this.UpdateRankLabel();
		this.UpdateDisplay();
	}

	public void OnClickRankDownButton()
	{
		// At rank 1 the rank stays at 1, but the label and the display are still refreshed.
		if (this.currentSpecialRankData.rank > 1) {
			this.currentSpecialRankData.rank--;
		}
		this.UpdateRankLabel();
		this.UpdateDisplay();
	}

	public void OnClickOkButton()
	{
		// The selection is read at the click and captured, so onInvoke gets that entry after the
		// close.
		var data = this.selectedData;
		this.onCloseAction = () => {
			this.sceneParams.onInvoke.Call(data);
		};
		this.Close();
	}

	public void OnClickCancelButton()
	{
		this.onCloseAction = () => {
			this.sceneParams.onCancel.Call();
		};
		this.Close();
	}

	protected override void BackKeyAction()
	{
		// The back key acts like the cancel button.
		this.OnClickCancelButton();
	}
}

/// <summary>
/// Fills a debug window's list: one row a data entry, made from the container's row prefab.
/// </summary>
public static class DebugDataListContainerExtensions
{
	public static void SetDataList(this ListContainer listContainer, List<AbstractEntity> dataList, Action<ListItemParam> onSelect)
	{
		for (int i = 0; i < dataList.Count; i++) {
			// Each row gets its position in the list as its index, so rows keep the order of
			// dataList.
			listContainer.Add<ListItemBase>(new ListItemParam(dataList[i], onSelect, i));
		}
	}
}
