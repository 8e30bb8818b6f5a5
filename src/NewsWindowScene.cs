/*
 * Window scene that shows the news list from a NewsResponse. Open builds the scene params and adds
 * the scene, while OpenWithApiCall first fetches the news behind a shield. InitWithParam records
 * the time the news was shown and starts LoadNewsList. LoadNewsList waits until the popup reports
 * completion before adding items, so OnPopupCompleted must run for the list to fill.
 */
using Beltelio;
using Beltelio.Util;
using Niku.Models.Data;
using Niku.Models.Data.Response;
using Niku.Service;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NewsWindowScene : WindowSceneRoot
{
	public class SceneParams : WindowSceneRoot.SceneParamsBase
	{
		public NewsResponse newsResponse;
	}

	[SerializeField]
	private ListContainer listContainer;

	private NewsWindowScene.SceneParams sceneParams
	{
		get
		{
			return (NewsWindowScene.SceneParams)this._sceneParamsBase;
		}
		set
		{
			this._sceneParamsBase = value;
		}
	}

	/// <summary>
	/// Set false on init and true in OnPopupCompleted; LoadNewsList polls it each frame.
	/// </summary>
	private bool onPopupComplete
	{
		get;
		set;
	}

	public static bool existsActive
	{
		get
		{
			return SceneRoot.sceneManager.IsActive<NewsWindowScene>();
		}
	}

	/// <summary>
	/// The back key closes the window the same way the close button does.
	/// </summary>
	protected override void BackKeyAction()
	{
		this.OnClickCloseButton();
	}

	public override void InitWithParam(object sceneParams)
	{
		this.sceneParams = (NewsWindowScene.SceneParams)sceneParams;
		ApplicationLogic.instance.lastNewsShown = DateTimeUtil.Now;
		this.onPopupComplete = false;
		base.StartCoroutine(this.LoadNewsList());
	}

	protected override void OnPopupCompleted()
	{
		base.OnPopupCompleted();
		this.onPopupComplete = true;
	}

	private IEnumerator LoadNewsList()
	{
		this.listContainer.Clear();
		// The list stays invisible behind a loading indicator until every item has been added.
		this.listContainer.GetComponent<UIPanel>().alpha = 0f;
		SceneRoot.loadingManager.ShowLoading();
		while (!this.onPopupComplete)
		{
			yield return YieldInstructionCache.WaitForEndOfFrame;
		}
		this.listContainer.panel.ResetAnchors();
		List<NewsData> newsList = this.sceneParams.newsResponse.newsData;
		int i = 0;
		// Adds one item per frame, spreading item setup across frames. The loop index doubles as
		// the item's row index.
		while (i < newsList.Count)
		{
			NewsData aData = newsList[i];
			ListItemParam listItemParam = new ListItemParam(aData, null, i, null);
			this.listContainer.Add<ListItemBase>(listItemParam);
			yield return null;
			i++;
		}
		// Turning the container off and on again runs its disable and enable handlers once all
		// items exist.
		this.listContainer.gameObject.SetActive(false);
		this.listContainer.gameObject.SetActive(true);
		SceneRoot.loadingManager.HideLoading();
		this.listContainer.panel.alpha = 1f;
		this.listContainer.topTerminator.gameObject.SetActive(false);
	}

	public static void OpenWithApiCall(Action onCloseComplete = null)
	{
		SceneRoot.shieldManager.ShowClearSuperShield();
		SystemServiceGenerated.New().News(delegate(NewsResponse response)
		{
			SceneRoot.shieldManager.HideClearSuperShield();
			// Once the shield is down, the window opens with the response and without delayed
			// button events.
			NewsWindowScene.Open(response, onCloseComplete, false);
		}, delegate(ErrorData error)
		{
			// The clear shield shown before the call is hidden on success and on this error path.
			SceneRoot.shieldManager.HideClearSuperShield();
			SceneRoot.shieldManager.HideBlackSuperShield(null);
		});
	}

	public static void Open(NewsResponse newsResponse, Action onCloseComplete = null, bool isDelayButtonEvent = false)
	{
		NewsWindowScene.SceneParams sceneParams = new NewsWindowScene.SceneParams();
		sceneParams.newsResponse = newsResponse;
		sceneParams.onCloseComplete = onCloseComplete;
		sceneParams.isDelayButtonEvent = isDelayButtonEvent;
		SceneRoot.sceneManager.AddScene<NewsWindowScene>(null, sceneParams);
	}

	public void OnClickCloseButton()
	{
		this.onCloseAction = null;
		base.Close();
	}
}
