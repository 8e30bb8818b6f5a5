/*
 * Shows a dialog window with a title, a message, an optional single button and a row of hero
 * icons. Open packs its arguments into SceneParams and hands them to the scene manager, which
 * passes them back through InitWithParam. InitWithParam fills the icons and wraps the button's
 * callback. Clicking the button routes that callback into the window's close action.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Niku.Models.Data;

public class AwakingErrorWindowScene : WindowSceneRoot
{
	[SerializeField] private Dialog dialog;
	[SerializeField] private List<HeroIcon> heroIcons;
	[SerializeField] private UIGrid grid;
	
	#region Parameter
	
	public class SceneParams : WindowSceneRoot.SceneParamsBase
	{
		public string title = string.Empty;
		public string message = string.Empty;
		public List<PlayerHeroData> playerHeroDataList = new List<PlayerHeroData>();
		public Button.Params buttonParams1;
	}
	
	private SceneParams sceneParams {
		get { return (SceneParams)_sceneParamsBase; }
		set { _sceneParamsBase = value; }
	}
	
	public override void InitWithParam (object sceneParams)
	{
		this.sceneParams = (SceneParams)sceneParams;
		
		List<Button.Params> buttonParams = new List<Button.Params> ();
		// Hide every icon first so unused icons stay hidden; with two heroes and five icons, only
		// the first two are shown.
		heroIcons.ForEach((f) =>
		{
			f.gameObject.SetActive(false);
		});
		for (int i = 0; i < this.sceneParams.playerHeroDataList.Count; i++) {
			heroIcons[i].SetHeroData(this.sceneParams.playerHeroDataList[i].heroData);
			heroIcons[i].SetEquipmentIconActive(false);
			heroIcons[i].gameObject.SetActive(true);
		}
		// Reposition after the activation changes so the grid lays out the icons just shown.
		grid.Reposition();
		if (this.sceneParams.buttonParams1 != null) {
			// Keep the caller's callback and substitute OnButton1Click, so a click closes the
			// window and the callback is handed over as the close action instead of running
			// directly.
			_onButton1Clicked = this.sceneParams.buttonParams1.onClicked;
			this.sceneParams.buttonParams1.onClicked = OnButton1Click;
			buttonParams.Add (this.sceneParams.buttonParams1);
		}
		
		dialog.SetUp (
			this.sceneParams.title,
			this.sceneParams.message,
			buttonParams,
			string.Empty,
			480);
	}
	#endregion
	
	#region Abstract
	protected override void PostClose ()
	{
		// Drop the stored callback so the closed window no longer holds it.
		_onButton1Clicked = null;
		
		base.PostClose ();
	}
	#endregion
	
	#region Public
	public static void Open (string    title,
	                         string    message = null,
	                         List<PlayerHeroData> playerHeroDataList = null,
	                         Button.Params buttonParams1 = null,
	                         System.Action    onCloseComplete = null,
	                         bool             isDelayButtonEvent = false)
	{
		SceneParams param = new SceneParams ();
		param.title = title;
		param.message = message;
		// A null list becomes empty, so InitWithParam shows no hero icons.
		param.playerHeroDataList = playerHeroDataList ?? new List<PlayerHeroData>();
		param.buttonParams1 = buttonParams1;
		param.onCloseComplete = onCloseComplete;
		param.isDelayButtonEvent = isDelayButtonEvent;
		sceneManager.AddScene<AwakingErrorWindowScene> (null,param);
	}
	#endregion
	
	#region Private
	private System.Action	_onButton1Clicked = null;
	
	private void OnButton1Click ()
	{
		// Set before Close so closing picks up the caller's callback.
		this.onCloseAction = this._onButton1Clicked;
		Close ();
	}
	#endregion
}
