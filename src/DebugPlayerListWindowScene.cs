/*
 * Lists the player codes that the debug data manager keeps for one game server URL, and lets the
 * user pick one, request a new player, delete an entry or cancel. Each exit path sets
 * selectedPlayerID, installs OnCloseAction as the close action and closes. OnCloseAction then
 * calls the cancel callback when the ID is empty and the select callback otherwise. Deleting
 * removes the code and rebuilds the list without closing the window.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// デバッグ用プレイヤーリストウィンドウシーン
/// </summary>
public class DebugPlayerListWindowScene : WindowSceneRoot {
  [SerializeField]
  private UILabel currentPlayerIDLabel = null;
  [SerializeField]
  private ListContainer playerListContainer = null;
  string selectedPlayerID = string.Empty;

  public class SceneParams : WindowSceneRoot.SceneParamsBase {
    public string gameServerUrl;
    public System.Action<string> onSelectPlayerID;
    public System.Action onClickCancel;
  }
  SceneParams sceneParams {
    get { return (SceneParams)this._sceneParamsBase; }
    set { this._sceneParamsBase = value; }
  }

  /// <summary>
  /// The back key is handled exactly like the cancel button.
  /// </summary>
  protected override void BackKeyAction() {
    OnClickCancelButton();
  }

  public static bool existsActive {
    get {
      return sceneManager.IsActive<DebugPlayerListWindowScene>();
    }
  }
  public override void InitWithParam(object sceneParams) {
    this.sceneParams = (SceneParams)sceneParams;
    // Starts empty so that closing without a choice is reported as a cancel.
    this.selectedPlayerID = string.Empty;
    UpdateList();
  }

  public static void Open(string gameServerUrl, System.Action<string> onSelectPlayerID = null, System.Action onClickCancel = null) {
    var sceneParams = new SceneParams() {
      gameServerUrl = gameServerUrl,
      onSelectPlayerID = onSelectPlayerID,
      onClickCancel = onClickCancel,
      isDelayButtonEvent = true
    };

    sceneManager.AddScene<DebugPlayerListWindowScene>(null, sceneParams);
  }

  private void UpdateList() {
    // Shows the stored current player code, or the placeholder text when none is stored.
    currentPlayerIDLabel.text = PlayerPrefsX.GetString("niku_player_code", "無し");
    List<string> playerCodeList = DebugUserDataManager.instance.GetPlayerCodeList(sceneParams.gameServerUrl);
    // Clears the container first so that a rebuild after a delete does not duplicate rows.
    playerListContainer.Clear();

    foreach (var playerCode in playerCodeList) {
      ListItemParam param = new ListItemParam(playerCode) {
        onClickButton1 = OnClickPlayerIDButton,
        onClickButton2 = OnClickDeleteButton,
      };

      playerListContainer.Add<DebugPlayerListItem>(param);
    }
    // Called after all rows are added so the scroll view is positioned for the final list.
    playerListContainer.ResetPosition();
  }

  /// <summary>
  /// Each callback is called only when set, so a caller may use the default null for
  /// either one.
  /// </summary>
  void OnCloseAction() {
    if (string.IsNullOrEmpty(selectedPlayerID)) {
      if (sceneParams.onClickCancel != null) sceneParams.onClickCancel();
    }
    else {
      if (sceneParams.onSelectPlayerID != null) sceneParams.onSelectPlayerID(this.selectedPlayerID);
    }
  }

  public void OnClickPlayerIDButton(ListItemParam listItemParam) {
    // itemValue is the player code string the row was built with in UpdateList.
    selectedPlayerID = (string)listItemParam.itemValue;
    onCloseAction = OnCloseAction;
    Close();
  }

  public void OnClickDeleteButton(ListItemParam listItemParam) {
    DebugUserDataManager.instance.DeletePlayerCode((string)listItemParam.itemValue);
    // Rebuilds from the data manager so the deleted code disappears while the window stays open.
    UpdateList();
  }

  public void OnClickNewPlayerButton() {
    // "NEW" is a non-empty marker, so OnCloseAction passes it to onSelectPlayerID instead of
    // cancelling; the receiver has to tell it apart from a real player code.
    selectedPlayerID = "NEW";
    onCloseAction = OnCloseAction;
    Close();
  }

  public void OnClickCancelButton() {
    // An empty ID makes OnCloseAction take the cancel branch.
    selectedPlayerID = string.Empty;
    onCloseAction = OnCloseAction;
    Close();
  }
}
