/*
 * Open packs the title, message and buttons into SceneParams and hands them to the scene manager;
 * InitWithParam then casts them back, rewraps each button's click handler and passes the list to
 * the dialog at width 480.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Debug window offering the tutorial skips: a title, a message and one button a skip. A button
/// closes the window, then runs its action.
/// </summary>
public class DebugTutorialSkipWindowScene : WindowSceneRoot
{
	[SerializeField] private Dialog dialog;

	public class SceneParams : WindowSceneRoot.SceneParamsBase
	{
		public string title = string.Empty;
		public string message = string.Empty;
		public Button.Params[] buttonParamsList = new Button.Params[0];
	}

	private SceneParams sceneParams {
		get { return (SceneParams)_sceneParamsBase; }
		set { _sceneParamsBase = value; }
	}

	public override void InitWithParam (object sceneParams)
	{
		this.sceneParams = (SceneParams)sceneParams;

		var buttonParams = new List<Button.Params> ();
		foreach (var aParams in this.sceneParams.buttonParamsList) {
			// The original handler is copied to a local first, because the new lambda replaces
			// aParams.onClicked and would otherwise call itself.
			var onClicked = aParams.onClicked;
			// This overwrites onClicked on the caller's own Params objects, so passing the same
			// array to Open twice wraps the handlers twice.
			aParams.onClicked = () => {
				this.onCloseAction = onClicked;
				Close ();
			};
			buttonParams.Add (aParams);
		}
		dialog.SetUp (this.sceneParams.title, this.sceneParams.message, buttonParams, string.Empty, 480);
	}

	public static void Open (string title, string message, params Button.Params[] buttonParamsList)
	{
		SceneParams param = new SceneParams ();
		param.title = title;
		param.message = message;
		param.buttonParamsList = buttonParamsList;
		sceneManager.AddScene<DebugTutorialSkipWindowScene> (null, param);
	}
}
