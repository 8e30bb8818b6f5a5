/*
 * Shows a dialog with a title, a body and up to three buttons, one window at a time. Open shows a
 * window at once when none is active or being opened, and otherwise appends the params to a static
 * queue. When a window closes, OnClose opens the next queued entry, so queued requests are shown
 * in the order they were added. InitWithParam replaces each given button's callback with a local
 * handler, which makes the caller's saved callback the close action and closes the window. The
 * back key acts as button 1, and a button 1 is added even when none was given.
 */
using System.Collections.Generic;
using UnityEngine;

public class WaitHostContinueWindowScene : WindowSceneRoot {
  /// <summary>
  /// Static, so pending requests are shared by all instances and outlive the window that is
  /// closing; entries are taken from the front.
  /// </summary>
  static List<SceneParams> _queuedWindowParams = new List<SceneParams>();
  [SerializeField]
  protected Dialog dialog = null;

  [SerializeField]
  private UILabel titleLabel = null;

  [SerializeField]
  private UILabel bodyLabel = null;

  protected System.Action _onButton1Clicked = null;
  protected System.Action _onButton2Clicked = null;
  protected System.Action _onButton3Clicked = null;

  public class SceneParams : WindowSceneRoot.SceneParamsBase {
    public string title = string.Empty;
    public string body = string.Empty;
    public Button.Params buttonParams1 = null;
    public Button.Params buttonParams2 = null;
    public Button.Params buttonParams3 = null;
  }
  SceneParams sceneParams {
    get { return (SceneParams)this._sceneParamsBase; }
    set { this._sceneParamsBase = value; }
  }
  public static bool existsActive {
    get {
      return sceneManager.IsActive<WaitHostContinueWindowScene>();
    }
  }
  /// <summary>
  /// Set before AddScene and cleared in its callback, so an Open in between queues instead of
  /// starting a second window.
  /// </summary>
  public static bool isActivating {
    get;
    private set;
  }

  protected override void BackKeyAction() {
    this.OnButton1Click();
  }

  public override void InitWithParam(object sceneParams) {
    this.sceneParams = (SceneParams)sceneParams;
    var buttonParamsList = new List<Button.Params>();
    if (this.sceneParams.buttonParams1 != null) {
      this._onButton1Clicked = this.sceneParams.buttonParams1.onClicked;
      this.sceneParams.buttonParams1.onClicked = this.OnButton1Click;
      buttonParamsList.Add(this.sceneParams.buttonParams1);
    }
    else {
      // ひとつもボタンが指定されていなかった場合は強制的にbutton1指定
      buttonParamsList.Add(new Button.Params(onClicked: this.OnButton1Click));
    }

    if (this.sceneParams.buttonParams2 != null) {
      this._onButton2Clicked = this.sceneParams.buttonParams2.onClicked;
      this.sceneParams.buttonParams2.onClicked = this.OnButton2Click;
      buttonParamsList.Add(this.sceneParams.buttonParams2);
    }

    if (this.sceneParams.buttonParams3 != null) {
      this._onButton3Clicked = this.sceneParams.buttonParams3.onClicked;
      this.sceneParams.buttonParams3.onClicked = this.OnButton3Click;
      buttonParamsList.Add(this.sceneParams.buttonParams3);
    }

    // titleラベルがなければbodyラベルを中央に移動する
    var titleNone = string.IsNullOrEmpty(this.sceneParams.title);

    // Both labels must be assigned; otherwise the layout is left unchanged.
    if (null != bodyLabel && null != titleLabel) {
      var anchor = this.bodyLabel.GetComponent<UIAnchor>();
      // With a title the body keeps its anchor; without one the anchor is disabled and the body
      // moves to the title's position.
      anchor.enabled = !titleNone;
      if (!anchor.enabled) {
        this.bodyLabel.cachedTransform.localPosition = this.titleLabel.cachedTransform.localPosition;
      }
    }

    dialog.SetUp(this.sceneParams.title, this.sceneParams.body, buttonParamsList);
  }

  protected override void PostClose() {
    this._onButton1Clicked = null;
    this._onButton2Clicked = null;
    this._onButton3Clicked = null;
    base.PostClose();
  }

  protected override void OnClose() {
    base.OnClose();

    // Runs after the base close handling and advances the queue by one entry; the next window does
    // the same when it closes.
    OpenQueuedWindow();
  }

  public static void Open(string title, string body, 
      Button.Params buttonParams1 = null, 
      Button.Params buttonParams2 = null, 
      Button.Params buttonParams3 = null, 
      System.Action onCloseComplete = null, 
      bool isDelayButtonEvent = false) {

    var sceneParams = new SceneParams {
      title = title,
      body = body,
      buttonParams1 = buttonParams1,
      buttonParams2 = buttonParams2,
      buttonParams3 = buttonParams3,
      onCloseComplete = onCloseComplete,
      isDelayButtonEvent = isDelayButtonEvent,
    };

    // Both checks are needed: existsActive covers a shown window, and isActivating covers one
    // still being added.
    if (!existsActive && !isActivating) {
      // 開いていないので即開く
      isActivating = true;
      // The callback clears isActivating so later Open calls check only existsActive.
      sceneManager.AddScene<WaitHostContinueWindowScene>(
        () => { isActivating = false; },
        sceneParams);
    }
    else {
      // 開いているので待機キューに入れて順に実行する
      _queuedWindowParams.Add(sceneParams);
    }
  }

  static void OpenQueuedWindow() {
    if (_queuedWindowParams.Count == 0) {
      return;
    }
    // The entry is removed before Open; Open then either shows it or, if a window still counts as
    // active or opening, appends it to the end of the queue again.
    var param = _queuedWindowParams[0];
    _queuedWindowParams.RemoveAt(0);
    Open(param.title, param.body, param.buttonParams1, param.buttonParams2, param.buttonParams3, param.onCloseComplete, param.isDelayButtonEvent);
  }

  private void OnButton1Click() {
    // Assigned before Close so the caller's callback is the action in place when the window
    // closes.
    this.onCloseAction = this._onButton1Clicked;
    Close();
  }

  private void OnButton2Click() {
    this.onCloseAction = this._onButton2Clicked;
    Close();
  }

  private void OnButton3Click() {
    this.onCloseAction = this._onButton3Clicked;
    Close();
  }
}
