/*
 * Manages one native web view. Reset creates the host GameObject and, on platforms in
 * enableWebViewPlatformSet, attaches a WebViewObject whose messages come back to OnReceiveMessage.
 * LoadUrl shows loading, loads the page and, after delayTime, shows the view only if
 * WebViewPageScene is active. On other platforms it reports "/close" at once. OnReceiveMessage
 * refreshes the back and forward buttons or hides loading for navigation messages. For any other
 * path it hides the view and passes the message to the LoadUrl callback. Reset has to run before
 * any call that uses webViewObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Beltelio;

public class WebViewManager : Singleton<WebViewManager>
{
	MobileNativeDialog dialog;
	WebViewObject webViewObject;
	System.Action<WebViewMessage> onReceiveMessage;
	GameObject _backButton;
	public GameObject BackButton {set{ _backButton = value;}}

	GameObject _forwardButton;
	public GameObject ForwardButton {set{ _forwardButton = value;}}

	// webview を表示できるプラットフォーム
	static readonly HashSet<RuntimePlatform> enableWebViewPlatformSet = new HashSet<RuntimePlatform>
	{
		RuntimePlatform.OSXDashboardPlayer,
		RuntimePlatform.OSXEditor,
		RuntimePlatform.OSXPlayer,
		RuntimePlatform.OSXWebPlayer,
		RuntimePlatform.Android,
		RuntimePlatform.IPhonePlayer
	};

	// webviewの処理を行うプラットフォームかを返す
	// true なら webview の処理を
	// false なら処理しない
	static bool enableWebView { get { return enableWebViewPlatformSet.Contains( Application.platform ); } }

	GameObject webViewGameObj;

	public void Reset ()
	{
		if (webViewGameObj == null)
		{
			webViewGameObj = new GameObject("WebViewObject");
		}
		if (enableWebView)
		{
			// Each Reset adds a new component. Hide destroys only this component and keeps the
			// host GameObject, so Reset is needed again before the next load.
			webViewObject = webViewGameObj.AddComponent<WebViewObject>();			
			webViewObject.Init(OnReceiveMessage, "NikuApp/" + Config.version);
		}
	}

	public void SetMargin( UIWidget areaWidget)
	{
		// localPosition is treated as an offset from the screen centre in base units, and each
		// margin is the gap between the widget's edge and the matching screen edge.
		var from = areaWidget.transform.localPosition;
		var size = (Vector3)areaWidget.localSize;

		Vector2 baseSize = BaseDisplaySize();
		float baseToTargetRatio = DisplayAdjuster.BaseToTargetRatio();

		// Example: a screen 1280 pixels wide at ratio 2 is 640 base units wide. A widget 600 wide
		// at x = 0 gives left = 0 - 300 + 320 = 20, which becomes 40 pixels. A widget past the
		// edge clamps to 0.
		float left = from.x - size.x / 2 + baseSize.x / 2;
		left = Mathf.Max(0, left) * baseToTargetRatio;

		float top = -(from.y + size.y / 2) + baseSize.y / 2;
		top = Mathf.Max(0, top) * baseToTargetRatio;

		float right = -(from.x + size.x / 2) + baseSize.x / 2;
		right = Mathf.Max(0, right) * baseToTargetRatio;

		float bottom = from.y - size.y / 2 + baseSize.y / 2;
		bottom = Mathf.Max(0, bottom) * baseToTargetRatio;

		string margin = string.Format("left={0} top={1} right={2} bottom={3}", left, top, right, bottom);
		DebugScreen.Log(name + "#SetMargin margins=" + margin);

		if (enableWebView)
		{
			// Margins are truncated to whole pixels when passed to the native view.
			webViewObject.SetMargins((int)left, (int)top, (int)right, (int)bottom);
		}
	}

	Vector2 BaseDisplaySize()
	{
		float baseToTargetRatio = DisplayAdjuster.BaseToTargetRatio();
		DebugScreen.Log(name + "#BaseDisplaySize baseToTargetRatio=" + baseToTargetRatio);
		// Converts the screen's pixel size into base units by dividing by the same ratio that
		// SetMargin multiplies by.
		var result = new Vector2( Screen.width / baseToTargetRatio, Screen.height / baseToTargetRatio );
		DebugScreen.Log(name + "#BaseDisplaySize result=" + result);
		return result;
	}

	/// <summary>
	/// Loads the URL.
	/// WebPageSceneが自動的に表示される
	/// </summary>
	/// <param name="url">URL.</param>
  public void LoadUrl(string url, float delayTime = 1f, System.Action<WebViewMessage> onReceiveMessage = null)
	{
      // Replaced on every call, even with null, so only the latest caller is notified.
      this.onReceiveMessage = onReceiveMessage;
		if (enableWebView)
		{
			LoadingManager.Instance.ShowLoading();
			webViewObject.LoadURL(url);
			// WebViewの表示面の切り替えは、urlのロードと二重に呼び出す必要はないので、後続処理は後で行う。
			StartCoroutine (ShowWebView(delayTime));
		}
      else
      {
          if (this.onReceiveMessage != null)
          {
              // Platforms without a web view report a "/close" message at once, so the caller goes
              // on as if the page had closed.
              this.onReceiveMessage(new WebViewMessage("/close"));
          }
      }
	}

	/// <summary>
	/// Hide webview
	/// </summary>
	public void Hide()
	{
		LoadingManager.Instance.HideLoading();
		
		// Widgetを削除
		if (enableWebView )
		{
			DebugScreen.Log("Hide");

      Destroy(webViewObject);
		}
	}

	public bool CanGoBack ()
	{
		// Unlike BackPage and ForwordPage, CanGoBack and CanGoForward have no platform check, so
		// webViewObject must exist.
		return webViewObject.CanGoBack ();
	}

	public bool CanGoForward ()
	{
		return webViewObject.CanGoForward ();
	}

	public void BackPage ()
	{
		if (enableWebView) {
			webViewObject.BackPage ();
		}
	}

	public void ForwordPage ()
	{
		if (enableWebView == true) {
			webViewObject.ForwordPage ();
		}
	}

    public void OpenBrowser()
    {
        if(enableWebView == true)
        {
			// Shows a confirmation before leaving the app; OnDialogClose opens the current page in
			// the external browser only on YES.
			dialog = new MobileNativeDialog ("注意", "これから先は外部サービスに移動します。", "OK", "キャンセル");
			dialog.OnComplete += OnDialogClose;  
        }
    }

	void SetButtonDisplay ()
	{
		// Both buttons must be assigned through BackButton and ForwardButton before any navigation
		// message arrives.
		_backButton.SetActive (CanGoBack ());
		_forwardButton.SetActive (CanGoForward ());
	}
	/// <summary>
	/// Ons the dialog close.
	/// </summary>
	/// <param name="result">Result.</param>
	void OnDialogClose(MNDialogResult result)
	{
		switch (result)
		{
		case MNDialogResult.YES:
			Application.OpenURL (webViewObject.GetCurrentUrl ());
			break;
		case MNDialogResult.NO:
			break;
		}
		// Unsubscribes from the finished dialog; each OpenBrowser call builds a new dialog and
		// subscribes again.
		dialog.OnComplete -= OnDialogClose;  
	}


	/// <summary>
	/// 受け取ったMessage通知がアクションの呼び出し端か否かを判定し
	/// アクションの呼び出し端ならば、設定したActionを呼びだす。
	/// </summary>
	/// <param name="message">Message.</param>
	public void OnReceiveMessage(WebViewMessage message)
	{

		Debug.LogError(this.name + "#OnReceiveMessage message=" + message.ToString());
		// loadingstart は、webページのlocationが構成されたタイミング
		if (message.path == "loadingstart")
		{
			// On "loadingstart" and "pass" the page history may have changed, so only the button
			// states are refreshed and the view stays open.
			SetButtonDisplay ();
			return;
		}

		if (message.path == "pass")
		{
			SetButtonDisplay ();
			return;
		}
		// 通信失敗
		if (message.path == "fail")
		{
			LoadingManager.Instance.HideLoading ();
			return;
		}

		// WebViewを最前面から消す。
		Hide();
		// The view is hidden and the shield removed before the client handler runs, so the handler
		// sees the normal UI again.
		ShieldManager.Instance.HideClearSuperShield ();
		// クライアント側のハンドラを呼び出す。
		onReceiveMessage.Call(message);
	}

  private IEnumerator ShowWebView(float time = 1.0f)
  {

    yield return new WaitForSeconds(time);
    ShowWebViewObject();
  }

	private void ShowWebViewObject()
	{
		// Loading is hidden after the delay even when WebViewPageScene is no longer active, in
		// which case the view is not shown.
		LoadingManager.Instance.HideLoading();
		if (SceneManager.Instance.IsActive<WebViewPageScene>())
		{
			DebugScreen.Log("isActive WebViewPageScene");
			webViewObject.Show();
		}
	}
}
