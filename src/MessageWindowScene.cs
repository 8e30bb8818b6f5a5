/*
 * Shows a dialog with a title, a body and up to three buttons, and keeps such windows on screen
 * one at a time. Open either adds the scene at once or appends its parameters to a static queue,
 * and OnClose opens the head of that queue. InitWithParam swaps each caller button callback for a
 * local click handler. That handler passes the saved callback to onCloseAction before Close, and
 * PostClose clears the saved callbacks.
 */
using System.Collections.Generic;
using UnityEngine;
using System;


public class MessageWindowScene : WindowSceneRoot
{
	#region Exported members

	[SerializeField]
	protected Dialog dialog;

	/// <summary>
	/// タイトルラベル
	/// </summary>
	[SerializeField]
	UILabel titleLabel;

	/// <summary>
	/// メッセージラベル
	/// </summary>
	[SerializeField]
	protected UILabel bodyLabel;
	[SerializeField]
	BoxCollider bgCloseCollider;

	#endregion



	/// <summary>
	/// Holds the parameters of windows requested while another is shown or still being added, taken
	/// first-in first-out by OpenQueuedWindow. It is static, so every instance shares it.
	/// </summary>
	protected static List<SceneParams> _queuedWindowParams = new List<SceneParams>();

	protected SceneParams sceneParams
	{
		get { return (SceneParams)_sceneParamsBase; }
		set { _sceneParamsBase = value; }
	}

	/// <summary>
	/// These are the caller callbacks, saved before InitWithParam overwrites onClicked on the
	/// passed parameters; each is null when its button was not given.
	/// </summary>
	protected Action _onButton1Clicked;
	protected Action _onButton2Clicked;
	protected Action _onButton3Clicked;

	/// <summary>
	/// ウィンドウシーンがあるかどうか
	/// </summary>
	public static bool existsActive
	{
		get { return SceneRoot.sceneManager.IsActive<MessageWindowScene>(); }
	}

	/// <summary>
	/// シーン追加中かどうか
	/// </summary>
	public static bool isActivating { get; protected set; }


	/// <summary>
	/// Acts only when a negative button is active, and then always behaves as button 1, whichever
	/// button is the negative one.
	/// </summary>
	public override void OnPressBackKey()
	{
		var button = GetActiveNegativeButton();
		if (button != null)
		{
			OnButton1Click();
		}
	}

	public override void InitWithParam(object sceneParams)
	{
		this.sceneParams = (SceneParams)sceneParams;

		var buttonInfos = new List<Button.Params>();

		// The collider may be unassigned; when present, a background tap can close the window only
		// if isBackgroundTapClose was set.
		if (bgCloseCollider != null)
			bgCloseCollider.enabled = this.sceneParams.isBackgroundTapClose;

		// Button 1 is always in the list: without buttonParams1 a placeholder with a null label
		// and OnButton1Click is added. For example, buttonParams1 null and buttonParams2 set gives
		// [placeholder, button 2].
		if (this.sceneParams.buttonParams1 != null)
		{
			_onButton1Clicked = this.sceneParams.buttonParams1.onClicked;
			// The passed Button.Params object itself is rewired, so a click goes through
			// OnButton1Click, which closes the window and hands the saved callback on.
			this.sceneParams.buttonParams1.onClicked = OnButton1Click;
			buttonInfos.Add(this.sceneParams.buttonParams1);
		}
		else
		{
			//２つ目のボタンいうけどボタン１が押せない以上、ボタン２も押せないのだからしれっと生成する
			buttonInfos.Add(new Button.Params(null, OnButton1Click));
		}

		// Buttons 2 and 3 are added only when given, keeping the order 1, 2, 3; a missing button 2
		// leaves button 3 wired to OnButton3Click.
		if (this.sceneParams.buttonParams2 != null)
		{
			_onButton2Clicked = this.sceneParams.buttonParams2.onClicked;
			this.sceneParams.buttonParams2.onClicked = OnButton2Click;
			buttonInfos.Add(this.sceneParams.buttonParams2);
		}

		if (this.sceneParams.buttonParams3 != null)
		{
			_onButton3Clicked = this.sceneParams.buttonParams3.onClicked;
			this.sceneParams.buttonParams3.onClicked = OnButton3Click;
			buttonInfos.Add(this.sceneParams.buttonParams3);
		}

		var hasTitle = !string.IsNullOrEmpty(this.sceneParams.title);

		// タイトル・ボディとも存在する場合のみ有効
		if (bodyLabel != null && titleLabel != null)
		{
			// The body label must carry a UIAnchor. Without a title the anchor is turned off and
			// the body moves to the title label's local position.
			UIAnchor anchor = bodyLabel.GetComponent<UIAnchor>();
			anchor.enabled = hasTitle;
			// タイトルがない場合は、bodyの位置を元の位置に戻す
			if (!anchor.enabled)
			{
				bodyLabel.cachedTransform.localPosition = titleLabel.cachedTransform.localPosition;
			}
		}

        dialog.SetUp( this.sceneParams.title, this.sceneParams.body, buttonInfos, string.Empty, 480 );
    }

	protected override void PostClose()
	{
		_onButton1Clicked = null;
		_onButton2Clicked = null;
		_onButton3Clicked = null;

		base.PostClose();
	}


	protected override void OnClose()
	{
		base.OnClose();

		// 待機中のウィンドウがあれば開く
		OpenQueuedWindow();
	}

	#region Static interface
	/// <summary>
	/// ウィンドウシーンを追加する
	/// </summary>
	public static void Open(string title, string body, Button.Params buttonParams1 = null, Button.Params buttonParams2 = null, Button.Params buttonParams3 = null, Action onCloseComplete = null, bool isDelayButtonEvent = false, bool isBackgroundTapClose = false)
	{
		var sceneParams = new SceneParams
		{
			title            = title,
			body             = body,
			buttonParams1    = buttonParams1,
			buttonParams2    = buttonParams2,
			buttonParams3    = buttonParams3,
			onCloseComplete  = onCloseComplete,
			isDelayButtonEvent = isDelayButtonEvent,
			isBackgroundTapClose = isBackgroundTapClose,
		};

		// isActivating covers the span between AddScene and its completion callback, so a second
		// Open in that span is queued instead of adding another window.
		if (!existsActive && !isActivating)
		{
			isActivating = true;
			SceneRoot.sceneManager.AddScene<MessageWindowScene>(
				() =>
				{
					isActivating = false;
				},
				sceneParams
			);
		}
		else
		{
			_queuedWindowParams.Add(sceneParams);
		}
	}

	/// <summary>
	/// 待機中のウィンドウがあれば表示する
	/// 複数のウィンドウが同時に開くのを避けるため、あとに表示されるウィンドウは待機する
	/// </summary>
	private static void OpenQueuedWindow()
	{
		if (_queuedWindowParams.Count == 0)
		{
			return;
		}

		// The head entry is removed before reopening; if Open still finds a window active or
		// activating, the entry goes back on the tail of the queue.
		var sceneParams = _queuedWindowParams[0];
		_queuedWindowParams.RemoveAt(0);
		// When openFromQueue is set, that action opens the window instead of Open, which would
		// pass on only the fields of this SceneParams.
		if (sceneParams.openFromQueue != null)
		{
			sceneParams.openFromQueue();
			return;
		}

		Open(
			sceneParams.title,
			sceneParams.body,
			sceneParams.buttonParams1,
			sceneParams.buttonParams2,
			sceneParams.buttonParams3,
			sceneParams.onCloseComplete,
			sceneParams.isDelayButtonEvent,
			sceneParams.isBackgroundTapClose
		);
	}
	#endregion

	#region Button events
	protected void OnButton1Click()
	{
		// onCloseAction receives the saved callback, which is null for the placeholder button 1.
		onCloseAction = _onButton1Clicked;
		Close();
	}

	protected void OnButton2Click()
	{
		onCloseAction = _onButton2Clicked;
		Close();
	}

	protected void OnButton3Click()
	{
		onCloseAction = _onButton3Clicked;
		Close();
	}
	#endregion


	public class SceneParams : WindowSceneRoot.SceneParamsBase
	{
		public Button.Params buttonParams1;
		public Button.Params buttonParams2;
		public Button.Params buttonParams3;
		public bool isBackgroundTapClose;
		public string title = string.Empty;
		public string body = string.Empty;
		// Set by a window type whose parameters hold more than these, to open itself from the queue.
		public Action openFromQueue;
	}
}
