/*
 * Shows the page title, subtitle, back button and sort panel for whichever page scene is current.
 * During a page change the content slides up out of view and returns to its place once the change
 * finishes. The back button forwards to whatever handler is assigned to onClickBack.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Beltelio;

public class PageHeaderPanel : AbsCommonScenePart {
	[SerializeField] private GameObject contentObj;
	[SerializeField] private UIWidget backButtonWidget; //戻るボタン生成正位置
	[SerializeField] private UIWidget pageHeaderWidget; //ページヘッダー生成位置
	[SerializeField] private List<UILabel> pageTitleLabelList;
	[SerializeField] private List<UILabel> pageSubTitleLabelList;
	[SerializeField] private GameObject titleObject;
	[SerializeField] private GameObject titleWithSubTitleObject;
	[SerializeField] private SortModePanel sortModePanel;
	public Action onClickBack;
	/// <summary>
	/// Stops a second hide call from restarting the slide while one is running. It is cleared when
	/// the hide finishes or when a show begins.
	/// </summary>
	private bool inHideAnimation = false;
	
	public override void SetCurrentPageScene (PageSceneRoot pageScene) {
		gameObject.SetActive (pageScene.isShowPageHeader);
		backButtonWidget.gameObject.SetActive (pageScene.isShowBackButton);
		SetPageTitle(pageScene);
		// The sort panel shows for any sorting mode except None, and it picks up the current
		// manager's sort parameter when one exists.
		sortModePanel.gameObject.SetActive(pageScene.sortFilteringMode != SortFilteringMode.None);
		AbstractSortFilteringManager manager = AbstractSortFilteringManager.currentPageSortFilteringManager;
		if(manager != null){
			sortModePanel.SetCurrentSortParameter(manager.sortParameter);
		}
	}

	public override void OnStartChangePageScene ()
	{
		HidePageHeaderAnimation();
	}

	public override void OnFinishChangePageScene ()
	{
		ShowPageHeaderAnimation();
	}

	public void ReloadPageTitle () {
		PageSceneRoot pageScene = Singleton<SceneManager>.Instance.currentPageScene;
		SetPageTitle(pageScene);

	}
	
	private void SetPageTitle (PageSceneRoot pageScene) {
		pageTitleLabelList.ForEach(aLabel => aLabel.text = pageScene.pageTitle);
		// Wraps the subtitle in NGUI color markup so it renders in that color.
		pageSubTitleLabelList.ForEach(aLabel => aLabel.text = string.Format("[800000]{0}[-]", pageScene.pageSubTitle));
		 
		titleObject.SetActive(!pageScene.hasSubTitle);
		titleWithSubTitleObject.SetActive(pageScene.hasSubTitle);
		// Hides the header widget entirely when the title is empty.
		pageHeaderWidget.gameObject.SetActive(pageScene.pageTitle != string.Empty);
	}
	
	public void HidePageHeaderAnimation () {
		if (!inHideAnimation) {
			inHideAnimation = true;
			Holoville.HOTween.HOTween.Kill(contentObj.transform);
			// Slides the content up by 100 units over 0.2 s.
			Holoville.HOTween.HOTween.To(contentObj.transform, 0.2f, new Holoville.HOTween.TweenParms().Prop("localPosition", Vector3.up * 100).OnComplete(() => {
				inHideAnimation = false;
			}));
		}
	}

	public void ShowPageHeaderAnimation () {
		inHideAnimation = false;
		// Kills any running slide first, so a hide that has not finished cannot fight the return
		// to the resting position.
		Holoville.HOTween.HOTween.Kill(contentObj.transform);
		Holoville.HOTween.HOTween.To(contentObj.transform, 0.2f, new Holoville.HOTween.TweenParms().Prop("localPosition", Vector3.zero));
	}
	
	public void OnClickBack () {
		onClickBack.Call();
	}
}
