/*
 * Shows a dialog with a title, a body and one to three buttons. The static Open packs its
 * arguments into SceneParams and adds the scene to the scene manager. InitWithParam swaps each
 * caller's button callback for the scene's own click handler, which stores that callback as the
 * close action and then closes the window. The caller's code therefore runs through the close
 * path, not on the click itself, and PostClose drops the stored callbacks.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// スーパーメッセージウィンドウシーン.
/// </summary>
public class SuperMessageWindowScene : WindowSceneRoot
{
	/// <summary>
	/// シーンパラメータ.
	/// </summary>
	public class SceneParams : SceneParamsBase
	{
		/// <summary>
		/// ボタンパラメータ1つ目.
		/// </summary>
		public Button.Params buttonParams1;

		/// <summary>
		/// ボタンパラメータ2つ目.
		/// </summary>
		public Button.Params buttonParams2;

		/// <summary>
		/// ボタンパラメータ3つ目.
		/// </summary>
		public Button.Params buttonParams3;

		/// <summary>
		/// タイトル.
		/// </summary>
		public string title = string.Empty;

		/// <summary>
		/// 本文.
		/// </summary>
		public string body = string.Empty;
	}

	/// <summary>
	/// ダイアログ.
	/// </summary>
	[SerializeField]
	protected Dialog dialog;

	/// <summary>
	/// タイトルラベル.
	/// </summary>
	[SerializeField]
	private UILabel titleLabel;

	/// <summary>
	/// ボディラベル.
	/// </summary>
	[SerializeField]
	private UILabel bodyLabel;

	/// <summary>
	/// ボタン1つ目のイベント.
	/// </summary>
	protected Action _onButton1Clicked;

	/// <summary>
	/// ボタン2つ目のイベント.
	/// </summary>
	protected Action _onButton2Clicked;

	/// <summary>
	/// ボタン3つ目のイベント.
	/// </summary>
	protected Action _onButton3Clicked;

	/// <summary>
	/// シーンパラメータ.
	/// </summary>
	private SceneParams sceneParams
	{
		get
		{
			// Casts the base field, which throws if the base holds params of another type.
			return (SceneParams)_sceneParamsBase;
		}

		set
		{
			_sceneParamsBase = value;
		}
	}

	// property
	/// <summary>
	/// アクティブなウィンドウが存在するか.
	/// </summary>
	public static bool existsActive
	{
		get
		{
			return SceneRoot.sceneManager.IsActive<SuperMessageWindowScene>();
		}
	}

	/// <summary>
	/// オープンを開始したか.
	/// </summary>
	public static bool isActivating { get; private set; }

	public override void Awake()
	{
		if (SceneRoot.sceneManager != null)
		{
			// Subscribed in Awake and removed in OnDestroy, so a page scene change after this
			// window is destroyed no longer calls it.
			SceneRoot.sceneManager.onStartChangePageScene += this.OnPressBackKey;
		}

		base.Awake();
	}

	public override void OnDestroy()
	{
		if (SceneRoot.sceneManager != null)
		{
			SceneRoot.sceneManager.onStartChangePageScene -= this.OnPressBackKey;
		}

		base.OnDestroy();
	}

	// scene overrides
	public override void InitWithParam(object sceneParams)
	{
		this.sceneParams = (SceneParams)sceneParams;

		List<Button.Params> buttonParams = new List<Button.Params>();

		if (this.sceneParams.buttonParams1 != null)
		{
			// The caller's handler is kept, and the params object, which the caller may still
			// hold, is changed in place to call OnButton1Click.
			this._onButton1Clicked = this.sceneParams.buttonParams1.onClicked;
			this.sceneParams.buttonParams1.onClicked = this.OnButton1Click;

			buttonParams.Add(this.sceneParams.buttonParams1);
		}
		else
		{
			// When no first button is given, a default one wired to OnButton1Click is still added,
			// so the dialog always has at least one button. Its close action is null.
			buttonParams.Add(new Button.Params(null, this.OnButton1Click, 0));
		}

		// Buttons two and three appear only when given, so the list holds one to three entries in
		// slot order.
		if (this.sceneParams.buttonParams2 != null)
		{
			this._onButton2Clicked = this.sceneParams.buttonParams2.onClicked;
			this.sceneParams.buttonParams2.onClicked = this.OnButton2Click;

			buttonParams.Add(this.sceneParams.buttonParams2);
		}

		if (this.sceneParams.buttonParams3 != null)
		{
			this._onButton3Clicked = this.sceneParams.buttonParams3.onClicked;
			this.sceneParams.buttonParams3.onClicked = this.OnButton3Click;

			buttonParams.Add(this.sceneParams.buttonParams3);
		}

		// タイトルが存在するかどうか
		var isExistsTitle = !string.IsNullOrEmpty(this.sceneParams.title);

		// タイトルの場所の座標をセット.
		if (this.bodyLabel != null && this.titleLabel != null)
		{
			var anchor = this.bodyLabel.GetComponent<UIAnchor>();
			// With no title, the body anchor is turned off and the body is moved to the title
			// label's position.
			anchor.enabled = isExistsTitle;
			if (!anchor.enabled)
			{
				this.bodyLabel.cachedTransform.localPosition = this.titleLabel.cachedTransform.localPosition;
			}
		}

		this.dialog.SetUp(
			this.sceneParams.title,
			this.sceneParams.body,
			buttonParams,
			string.Empty,	// subString,
			480);	// maxWidth
	}

	protected override void PostClose()
	{
		// Dropped after closing, so the scene keeps no reference to the caller's handlers.
		this._onButton1Clicked = null;
		this._onButton2Clicked = null;
		this._onButton3Clicked = null;

		base.PostClose();
	}

	// method
	/// <summary>
	/// オープン.
	/// </summary>
	/// <param name="title">タイトル</param>
	/// <param name="body">本文</param>
	/// <param name="buttonParams1">ボタンパラメータ1</param>
	/// <param name="buttonParams2">ボタンパラメータ2</param>
	/// <param name="buttonParams3">ボタンパラメータ3</param>
	/// <param name="onCloseComplete">クローズ完了時に呼ばれるアクション</param>
	/// <param name="isDelayButtonEvent">ボタンのイベントを遅延させるか.</param>
	public static void Open(
			string title,
			string body,
			Button.Params buttonParams1 = null,
			Button.Params buttonParams2 = null,
			Button.Params buttonParams3 = null,
			Action onCloseComplete = null,
			bool isDelayButtonEvent = false)
	{
		SceneParams sceneParams = new SceneParams();
		sceneParams.title = title;
		sceneParams.body = body;

		sceneParams.buttonParams1 = buttonParams1;
		sceneParams.buttonParams2 = buttonParams2;
		sceneParams.buttonParams3 = buttonParams3;

		sceneParams.onCloseComplete = onCloseComplete;
		sceneParams.isDelayButtonEvent = isDelayButtonEvent;

		// onCloseComplete and isDelayButtonEvent travel in the base params for the base window
		// class to use.
		SceneRoot.sceneManager.AddScene<SuperMessageWindowScene>(null, sceneParams);
	}

	/// <summary>
	/// ボタン1クリック時に呼ばれます.
	/// </summary>
	private void OnButton1Click()
	{
		// The stored handler runs as the close action rather than immediately. It is null for a
		// default first button.
		this.onCloseAction = this._onButton1Clicked;

		this.Close();
	}

	/// <summary>
	/// ボタン2クリック時に呼ばれます.
	/// </summary>
	private void OnButton2Click()
	{
		this.onCloseAction = this._onButton2Clicked;

		this.Close();
	}

	/// <summary>
	/// ボタン3クリック時に呼ばれます.
	/// </summary>
	private void OnButton3Click()
	{
		this.onCloseAction = this._onButton3Clicked;

		this.Close();
	}
}
