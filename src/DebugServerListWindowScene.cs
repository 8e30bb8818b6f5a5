/// <summary>
/// デバッグ用サーバーリストウィンドウシーン
/// </summary>
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lets the user choose the game server URL for debugging. On init, SetList fetches a JSON list of
/// subdomains, turns each one into a URL and sorts them. It then puts a fixed dev URL first,
/// appends the configured server URLs and adds a row for each URL. Clicking a row only copies its
/// URL into the text field. OK takes the field's current text and requests that server's
/// required-version file; only if the request succeeds does it clear cached master data and close.
/// OnCloseAction then passes the URL to onSelectServer, or calls onClickCancel when the URL is
/// empty.
/// </summary>
public class DebugServerListWindowScene : WindowSceneRoot {
  const string DOCKER_URL = "https://docker.debug-server.example/api/list";
  const string DOCKER_RESULT_KEY = "result";
  const string DOCKER_SUBDOMAIN_KEY = "subdomain";
  const string DEBUG_URL_FORMAT = "https://{0}.debug-server.example/";

  [SerializeField]
  private UIInput serverInput = null;
  [SerializeField]
  private UILabel currentServerLabel = null;
  [SerializeField]
  private DebugServerListItem serverListItem = null;
  [SerializeField]
  private ListContainer serverListContainer = null;

  /// <summary>
  /// Rebuilt on each init and filled by SetList.
  /// </summary>
  List<string> urlList;

  string selectedServerUrl = string.Empty;

  public class SceneParams : WindowSceneRoot.SceneParamsBase {
    public System.Action<string> onSelectServer;
    public System.Action onClickCancel;
  }
  SceneParams sceneParams {
    get { return (SceneParams)this._sceneParamsBase; }
    set { this._sceneParamsBase = value; }
  }

  protected override void BackKeyAction() {
    OnClickCancelButton();
  }

  public static bool existsActive {
    get {
      return sceneManager.IsActive<DebugServerListWindowScene>();
    }
  }
  public override void InitWithParam(object sceneParams) {
    this.urlList = new List<string>();
    this.sceneParams = (SceneParams)sceneParams;

    this.selectedServerUrl = string.Empty;
    // Shows the URL currently set in Config, before any choice is made.
    this.currentServerLabel.text = Config.GameServerUrl;
    this.serverListContainer.Clear();
    // The list fills asynchronously, so rows appear only after the server list response arrives.
    StartCoroutine(SetList());
  }

  private System.Collections.IEnumerator SetList() {
    var www = new UnityEngine.WWW(DOCKER_URL);
    // Yielding the WWW object suspends the coroutine until the request finishes.
    yield return www;

    // The response is expected to be an object whose "result" array holds items with a "subdomain"
    // string. A missing or unreadable response adds no entries; items of another shape throw here.
    var json = (MiniJSON.Json.Deserialize(www.text) as IDictionary);
    var result = json == null ? null : (json[DOCKER_RESULT_KEY] as IList);
    if (result != null) {
      foreach (Dictionary<string, object> item in result) {
        this.urlList.Add(string.Format(DEBUG_URL_FORMAT, (string) item[DOCKER_SUBDOMAIN_KEY]));
      }
    }
    // Only the fetched URLs are sorted. The dev URL is inserted afterwards so it stays first, and
    // configured URLs are appended unsorted, so fetched b and a give [dev, a, b, config...].
    urlList.Sort();
    urlList.Insert(0, "https://dev.debug-server.example/");

    for (var j = 0; j < Config.GameServerUrlList.Count; ++j) {
      this.urlList.Add(Config.GameServerUrlList[j]);
    }

    for (var i = 0; i < urlList.Count; i++) {
      // The row index follows the final list order.
      var param = new ListItemParam(urlList[i], this.OnClickServerListItem, index: i);
      param.onClickButton1 = OnClickServerListItem;
      this.serverListContainer.Add<DebugServerListItem>(param);
    }
  }

  public static void Open(System.Action<string> onSelectServer = null, System.Action onClickCancel = null, System.Action onCloseComplete = null) {
    var sceneParams = new SceneParams() {
      onSelectServer = onSelectServer,
      onClickCancel = onClickCancel,
      onCloseComplete = onCloseComplete,
      isDelayButtonEvent = true
    };
    sceneManager.AddScene<DebugServerListWindowScene>(null, sceneParams);
  }

  /// <summary>
  /// Either callback may be null, since Open defaults them to null; a null callback is skipped.
  /// </summary>
  void OnCloseAction() {
    // Both null and empty text count as a cancel.
    if (this.selectedServerUrl == null || this.selectedServerUrl == string.Empty) {
      if (sceneParams.onClickCancel != null) sceneParams.onClickCancel();
    }
    else {
      if (sceneParams.onSelectServer != null) sceneParams.onSelectServer(this.selectedServerUrl);
    }
  }

  public void OnClickServerListItem(ListItemParam listItemParam) {
    serverInput.value = (string)listItemParam.itemValue;
  }

  public void OnClickOkButton() {
    // The field may hold a typed URL that is not in the list; it is used as is.
    selectedServerUrl = serverInput.value;
    onCloseAction = OnCloseAction;
    // CheckServer decides whether to close; if the check fails, the window stays open with
    // onCloseAction already set.
    StartCoroutine(CheckServer());
  }

  public void OnClickCancelButton() {
    selectedServerUrl = string.Empty;
    onCloseAction = OnCloseAction;
    Close();
  }

  private System.Collections.IEnumerator CheckServer() {
    // Shown before the request and hidden once it returns, whether or not it succeeded.
    shieldManager.ShowClearSuperShield();
    var testServer = new UnityEngine.WWW(selectedServerUrl + "api/android/required_version.json");
    yield return testServer;
    shieldManager.HideClearSuperShield();

    // Any response with a null or empty error counts as reachable; the body is not inspected.
    if (string.IsNullOrEmpty(testServer.error)) {
      MasterDataManager.ClearCache(); // マスターデータのキャッシュをクリアする

      Close();
    }
    else {
      MessageWindowScene.Open("エラー", string.Format("{0} サーバーは接続できません", selectedServerUrl), new Button.Params("OK"));
    }
  }
}
