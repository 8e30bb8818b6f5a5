/*
 * Sample group, page and window scenes for the scene framework. The window opens through Open,
 * which packs title, body, up to two button settings and close options into SceneParams and asks
 * the scene manager to add the scene. InitWithParam swaps each supplied button's onClicked for the
 * window's own handler and keeps the original. A click stores that original as onCloseAction and
 * closes the window; PostClose then drops the kept callbacks.
 */
using UnityEngine;
using Niku.Common;
using System;
using System.Collections.Generic;

///
///TemplateScene: Sceneを実装するクラスの実装サンプル
/// 
/// <#
///     {            
///          Path:  TopDir,
///          Title: TemplateScene,
///          State: {},
///          Skip: [TOC],
///          Output: {
///              Ext: ".cs", 
///              Dir: Run,
///              Name: TemplateScene 
///          }
///    }
/// #>


/// <summary>グループのSceneのサンプル</summary>
public class TemplateGroupScene : GroupSceneRoot {
	//--------------
	// Public Method
	//--------------
	/// TemplatePageSceneは別ファイルなので参照にセットすること
	public override Type topPageSceneType { get { return typeof(TitlePageScene); } }
}

/// <summary>ページのSceneのサンプル</summary>
public class TemplatePageScene : PageSceneRoot {
	//--------------
	public override string pageCode { get { return "-"; } }

	public override void InitAsync(Action onComplete) {
		base.InitAsync(onComplete);
	}
}

/// <summary>
/// ダイアログのサンプル.
/// </summary>
public class TemplateWindowScene: WindowSceneRoot {
	public new class SceneParams: WindowSceneRoot.SceneParamsBase {
		public string title   = string.Empty;
		public string body    = string.Empty;
		public Button.Params buttonParams1;
		public Button.Params buttonParams2;
	}
	#region SerializeFields
	[SerializeField] private Dialog dialog;
	#endregion
	// TitleSceneかUIRootにDialogへの参照をセット
	#region PrivateFields
	private Action _onButton1Clicked;
	private Action _onButton2Clicked;
	/// <summary>
	/// Typed view over the base's stored params; the cast fails if a different params type was
	/// stored.
	/// </summary>
	private TemplateWindowScene.SceneParams sceneParams {
		get { return (TemplateWindowScene.SceneParams)_sceneParamsBase; }
		set { _sceneParamsBase = value; }
	}
	#endregion
	public static bool existsActive { get { return sceneManager.IsActive<TemplateWindowScene>(); } }
	public override void InitWithParam(object sceneParams) {
		this.sceneParams = (TemplateWindowScene.SceneParams)sceneParams;
		var buttonParams = new List<Button.Params>();

		if(this.sceneParams.buttonParams1 != null) {
			_onButton1Clicked = this.sceneParams.buttonParams1.onClicked;
			// The caller's Params object is changed here, so reusing it later carries this
			// window's handler.
			this.sceneParams.buttonParams1.onClicked = this.OnButton1Click;
			buttonParams.Add(this.sceneParams.buttonParams1);
		} else {
			// Without a first button setting, a size-0 button is still added that only closes the
			// window, with no callback kept.
			buttonParams.Add(new Button.Params(onClicked: this.OnButton1Click, size: 0));
		}
		// A second button appears only when one is given.
		if(this.sceneParams.buttonParams2 != null) {
			_onButton2Clicked = this.sceneParams.buttonParams2.onClicked;
			this.sceneParams.buttonParams2.onClicked = this.OnButton2Click;
			buttonParams.Add(this.sceneParams.buttonParams2);
		}
		this.dialog.SetUp(this.sceneParams.title, this.sceneParams.body, buttonParams);
	}
	protected override void PostClose() {
		// Cleared so the callbacks are not held once the window has closed.
		_onButton1Clicked = null;
		_onButton2Clicked = null;
		base.PostClose();
	}
	public static void Open(string title, string body, Button.Params buttonParams1 = null, Button.Params buttonParams2 = null, Action onCloseComplete = null, bool isDelayButtonEvent = false) {
		SceneParams sceneParams = new SceneParams();
		sceneParams.title = title;
		sceneParams.body = body;
		sceneParams.buttonParams1 = buttonParams1;
		sceneParams.buttonParams2 = buttonParams2;
		sceneParams.onCloseComplete = onCloseComplete;
		sceneParams.isDelayButtonEvent = isDelayButtonEvent;
		sceneManager.AddScene<TemplateWindowScene>(sceneParam: sceneParams);
	}
	//------------
	// Handle Event
	//------------
	void OnButton1Click() {
		// The kept callback, which may be null, is passed on as onCloseAction before closing.
		this.onCloseAction = this._onButton1Clicked;
		this.Close();
	}
	
	void OnButton2Click() {
		this.onCloseAction = this._onButton2Clicked;
		this.Close();
	}
}
