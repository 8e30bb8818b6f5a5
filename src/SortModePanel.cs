/*
 * Singleton header control showing the current sort name and refine icon, which opens the
 * sort/filter window on tap. A page registers a callback through SetOnChangeSortSetting and
 * removes it with RemoveOnChangeSortSetting. When the window closes, that callback runs and then
 * the label is refreshed from the current manager. ChangeTab can disable the button, which then
 * shows a notice instead of opening the window. The hero list and counts are public fields that
 * are passed to the window as they are.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Beltelio;
using Niku.Models.Data;

public class SortModePanel : Singleton<SortModePanel> {
	#region フィールド
	[SerializeField] private UILabel sortModeLabel;
	[SerializeField] private UISprite shiboriSprite;
	[SerializeField] private UISprite sortSprite;
	private Action onChangeSortMode;
	/// <summary>
	/// When false, tapping shows a notice instead of opening the window.
	/// </summary>
	private bool isOn = true;
	#endregion フィールド
	#region プロパティ
	private static AbstractSortFilteringManager sortFilteringManager {
		get {
			return AbstractSortFilteringManager.currentPageSortFilteringManager;
		}
	}
	
	private static SortFilteringMode sortFilteringMode {
		get {
			return AbstractSortFilteringManager.currentPageSortFilteringMode;
		}
	}
	#endregion プロパティ

	/// <param name="isHeroCategory">trueのときONの表示になる</param>
	public void ChangeTab(bool isHeroCategory){
		string changeType = isHeroCategory ? "btn_sort" : "btn_sort_off";
		isOn = isHeroCategory;
		sortSprite.spriteName = changeType;
	}
	
	public List<PlayerHeroData> playerHeroList;
	public int maxCountNumber;
	public int heroMaxCollectionNumber;
	public void SetOnChangeSortSetting (Action onChangeSortMode) {
		this.onChangeSortMode = onChangeSortMode;
	}
	
	public void RemoveOnChangeSortSetting () {
		Debug.Log ("SortModePanel#RemoveOnChangeSortSetting");
		this.onChangeSortMode = null;
	}

	public void SetCurrentSortParameter (SortParameter sortParameter) {
		Debug.Log ("SortModePanel#SetCurrentSortParameter");
		sortModeLabel.text = sortParameter.GetName();
		UpdateShiboriSprite();
	}
	
	private void UpdateShiboriSprite () {
		// Shows the ON icon when refine is active or when any attribute filter is deselected.
		shiboriSprite.spriteName = (RefineParameterExtension.isRefineOn || !sortFilteringManager.isAllAttributeIsSet) ? "icn_refineON" : "icn_refineOFF";
	}

	public void OnClickSortModeButton (bool reopen = false) {
		// Saves the scroll position first so the list can restore it after re-sorting.
		SaveScrollValue();

		if (!isOn) {
			MessageWindowScene.Open("注意", "覚醒/強化/売却素材では\n表示切替は使用できません。", new Button.Params("OK"));
			return;
		}

		SortFilteringWindowScene.Open(
				sortFilteringMode,
				playerHeroList,
				heroMaxCollectionNumber,
				maxCountNumber,
				reopen,
				() => {
						onChangeSortMode.Call();
						SetCurrentSortParameter(sortFilteringManager.sortParameter);
						});
	}
	private void SaveScrollValue () {
		ScrollBarHelper.Instance.SaveScrollToDict(ScrollBarHelper.GlobalKey,  Singleton<SceneManager>.Instance.currentPageScene.SceneScrollView.verticalScrollBar.value);
	}
}
