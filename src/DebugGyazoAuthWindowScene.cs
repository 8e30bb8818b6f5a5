/*
 * Shows a debug dialog with a title, a body, two text inputs filled in with a user and a password,
 * and up to two buttons. Open packs its arguments into SceneParams for the scene manager, and
 * InitWithParam reads them back. InitWithParam replaces each given button's callback with a local
 * handler and keeps the caller's callback in a field. When a button is clicked, its handler makes
 * the saved callback the close action and closes the window. The second button also writes the
 * typed values and an authentication flag to player preferences, and PostClose drops both saved
 * callbacks.
 */
using System.Collections.Generic;
using UnityEngine;

public class DebugGyazoAuthWindowScene : WindowSceneRoot {
  [SerializeField]
  private Dialog dialog = null;
  [SerializeField]
  private UIInput userInput = null;
  [SerializeField]
  private UIInput userPass = null;

  private System.Action _onButton1Clicked = null;
  private System.Action _onButton2Clicked = null;

  public class SceneParams : WindowSceneRoot.SceneParamsBase {
    public string title = string.Empty;
    public string body = string.Empty;
    public string user = string.Empty;
    public string pass = string.Empty;
    public Button.Params buttonParams1 = null;
    public Button.Params buttonParams2 = null;
  }
  SceneParams sceneParams {
    get { return (SceneParams)this._sceneParamsBase; }
    set { this._sceneParamsBase = value; }
  }

  public static bool existsActive {
    get {
      return sceneManager.IsActive<DebugGyazoAuthWindowScene>();
    }
  }

  public override void InitWithParam(object sceneParams) {
    // The cast throws if the object passed is not this class's SceneParams.
    this.sceneParams = (SceneParams)sceneParams;
    var buttonParamsList = new List<Button.Params>();
    // A null entry leaves that button out, so the dialog gets zero, one or two buttons. The
    // caller's Params object is changed in place, which is why its original callback is saved
    // first.
    if (this.sceneParams.buttonParams1 != null) {
      this._onButton1Clicked = this.sceneParams.buttonParams1.onClicked;
      this.sceneParams.buttonParams1.onClicked = this.OnButton1Click;
      buttonParamsList.Add(this.sceneParams.buttonParams1);
    }

    if (this.sceneParams.buttonParams2 != null) {
      this._onButton2Clicked = this.sceneParams.buttonParams2.onClicked;
      this.sceneParams.buttonParams2.onClicked = this.OnButton2Click;
      buttonParamsList.Add(this.sceneParams.buttonParams2);
    }

    // Prefills the inputs so the stored credentials can be edited rather than retyped.
    this.userInput.value = this.sceneParams.user;
    this.userPass.value = this.sceneParams.pass;

    dialog.SetUp(this.sceneParams.title, this.sceneParams.body, buttonParamsList);
  }

  protected override void PostClose() {
    this._onButton1Clicked = null;
    this._onButton2Clicked = null;
    base.PostClose();
  }

  public static void Open(string title, string body, string user, string pass, Button.Params buttonParams1 = null, Button.Params buttonParams2 = null, System.Action onCloseComplete = null, bool isDelayButtonEvent = false) {
    var sceneParams = new SceneParams {
      title = title,
      body = body,
      user = user,
      pass = pass,
      buttonParams1 = buttonParams1,
      buttonParams2 = buttonParams2,
      onCloseComplete = onCloseComplete,
      isDelayButtonEvent = isDelayButtonEvent,
    };
    sceneManager.AddScene<DebugGyazoAuthWindowScene>(null, sceneParams);
  }

  private void OnButton1Click() {
    // The close action is assigned before Close so the caller's callback is in place when the
    // window closes; a button given without a callback closes with a null action.
    this.onCloseAction = this._onButton1Clicked;
    Close();
  }

  private void OnButton2Click() {
    // Saves only when both inputs are non-null; an empty string still passes the check and is
    // stored, and the authentication flag is set to true regardless.
    if (userInput.value != null &&
        userPass.value != null) {
      PlayerPrefsX.SetStringAndSave("niku_gyazo_user", userInput.value);
      PlayerPrefsX.SetStringAndSave("niku_gyazo_pass", userPass.value);
      PlayerPrefsX.SetBoolAndSave("niku_gyazo_authentication", true);
    }
    this.onCloseAction = this._onButton2Clicked;
    Close();
  }
}
