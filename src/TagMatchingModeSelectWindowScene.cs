/*
 * Lets the player choose random, create or search tag matching, or cancel. Each button stores its
 * mode and closes the window, and OnClose passes the stored mode to the callback given to Open.
 */
using System;
using UnityEngine;

public class TagMatchingModeSelectWindowScene : WindowSceneRoot
{
	public class SceneParams : SceneParamsBase
	{
		public Action<PVPMenuPageScene.TagMatchingMode> onModeSelected;
	}

	private SceneParams sceneParams
	{
		get { return (SceneParams)_sceneParamsBase; }
		set { _sceneParamsBase = value; }
	}

	/// <summary>
	/// Closing without a button click passes this field's default value to the callback.
	/// </summary>
	private PVPMenuPageScene.TagMatchingMode tagMatchMode;

	public override void InitWithParam(object sceneParams)
	{
		this.sceneParams = (SceneParams)sceneParams;
	}

	public static void Open(System.Action<PVPMenuPageScene.TagMatchingMode> OnModeSelected)
	{
		var param = new SceneParams();
		param.onModeSelected = OnModeSelected;
		sceneManager.AddScene<TagMatchingModeSelectWindowScene>(sceneParam: param);
	}

	public void OnClickRandom()
	{
		tagMatchMode = PVPMenuPageScene.TagMatchingMode.Random;
		Close();
	}

	public void OnClickCreate()
	{
		tagMatchMode = PVPMenuPageScene.TagMatchingMode.Create;
		Close();
	}

	public void OnClickSearch()
	{
		tagMatchMode = PVPMenuPageScene.TagMatchingMode.Search;
		Close();
	}

	public void OnClickCancel()
	{
		tagMatchMode = PVPMenuPageScene.TagMatchingMode.None;
		Close();
	}

	protected override void OnClose()
	{
		// Open must be given a non-null callback, since OnClose calls it directly; Cancel reports
		// TagMatchingMode.None.
		sceneParams.onModeSelected.Invoke(tagMatchMode);

		base.OnClose();
	}
}
