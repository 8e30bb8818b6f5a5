/*
 * Keeps one persistent UIManager that loads, swaps and tracks UI parts from asset bundles. One
 * table maps each part name to its layer folder (System, Overlay or Menu) and another maps it to
 * its bundle folder. LoadUIPanel, reached through NextScene or PrevScene, loads a part from the
 * GAME or GUI bundle, clones it under System/UIManager/<layer>, registers it by name and awaits
 * its OnOpenUI; for layers other than System and Overlay, it first closes and destroys the
 * previous screen. Static dictionaries keyed by object name serve lookups, g_CurrentUI holds the
 * active part per layer, and an 8-slot array records screen history.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIManager : MonoBehaviour
{

	// 現在のアセットバージョン
	public const int GAME_AS_VERSION = 1;
	/// <summary>
	/// Passed with the GAME and GUI bundle names to the bundle load, lookup and unload calls below.
	/// </summary>
	public const int MENU_AS_VERSION = 1;

    protected static Transform _Transform;

	// インスタンス
	private static UIManager	_instance = null;
	/// <summary>
	/// Set by the first Awake and cleared in OnDestroy; every static coroutine helper calls through
	/// it.
	/// </summary>
	public static UIManager		Instance { get { return _instance; } }

    // UIRoot
    private UIRoot g_cUIRoot;

    // 常に表示されるパーツ

    // 通常のダイアログ
    public static UISystemDialog g_cUISystemDialog = null;

    // マスクスプライト
    public static GameObject g_cUISYstemMask = null;

    // NowLoading用
    public static UISystemNowLoading g_cUISystemNowLoading = null;

    // リストに登録して、ゲーム開始時に読み込み、常に呼び出せる状態にしておくパーツ。
    // 「"パーツ名", 親フォルダ名」 (System / Overlay / Menu)
    static private Dictionary<string, string> g_dUIList = new Dictionary<string, string>()
	{
		{ "UISystemMask", "System" },
		{ "UISystemDialog", "System" },
		{ "UISystemNowLoading", "System" },

		{ "OverWin", "Overlay" },
		{ "OverLose", "Overlay" },
		{ "OverDraw", "Overlay" },
		{ "OverTimeUp", "Overlay" },
		{ "OverRoundTransition", "Overlay" },
		{ "OverRoundStart", "Overlay" },
		{ "OverKO", "Overlay" },
		{ "OverGameOver", "Overlay" },

		{ "OverBoss", "Overlay" },
		{ "OverBossLose", "Overlay" },
		{ "OverPvpLose", "Overlay" },

		{ "OverMeat", "Overlay" },

		{ "OverKKD", "Overlay" },
		{ "OverKKDPvP", "Overlay" },

		{ "OverOverBody", "Overlay" },
		{ "OverMissionComplete", "Overlay" },

		{ "OverRoundAnimation", "Overlay" },

		{ "OverReadyFightAnimation", "Overlay" },

		{ "CutinEffect001", "Overlay" },
		{ "CutinEffect002", "Overlay" },
		{ "CutinEffect003", "Overlay" },
		{ "CutinEffect004", "Overlay" },
		{ "CutinEffect005", "Overlay" },
		{ "CutinEffect006", "Overlay" },
		{ "CutinEffect007", "Overlay" },

		{ "SeqLogo", "Menu" },
		{ "SeqTitle", "Menu" },
		{ "SeqBattle", "Menu" },
		{ "SeqBattleRePair", "Menu" },
	};

	// ローディングされるパーツ置き場
	static private Dictionary<string, string> g_dUILoadList = new Dictionary<string, string>()
	{
		{"OverWin", "GUI"},
		{"OverLose", "GUI"},
		{"OverDraw", "GUI"},
		{"OverTimeUp", "GUI"},
		{"OverRoundTransition", "GUI"},
		{"OverRoundStart", "GUI"},
		{"OverKO", "GUI"},
		{"OverGameOver", "GUI"},

		{"OverBoss", "GUI"},
		{"OverBossLose", "GUI"},
		{"OverPvpLose", "GUI"},

		{"OverMeat", "GUI"},

		{"OverKKD", "GUI"},
		{"OverKKDPvP", "GUI"},

		{"OverOverBody", "GUI"},
		{"OverMissionComplete", "GUI"},

		{"OverRoundAnimation", "GUI"},

		{"OverReadyFightAnimation", "GUI"},

		{"CutinEffect001", "GUI"},
		{"CutinEffect002", "GUI"},
		{"CutinEffect003", "GUI"},
		{"CutinEffect004", "GUI"},
		{"CutinEffect005", "GUI"},
		{"CutinEffect006", "GUI"},
		{"CutinEffect007", "GUI"},

		{"SeqLogo", "GAME"},
		{"SeqTitle", "GAME"},
		{"SeqBattle", "GAME"},
		{"SeqBattleRePair", "GAME"},
	};

	// ロード中フラグ
	static private bool g_isLoading = false;

	/// <summary>
	/// Names of the current Menu-type screen and the one it replaced; LoadUIPanel uses the previous
	/// name to find which layer to clear.
	/// </summary>
	static private string g_CurrentSceneName = null;
	static private string g_PrevSceneName = null;

	/// <summary>
	/// Screen history for PrevScene; the index counts filled slots, and NextScene stops recording
	/// once all 8 are used.
	/// </summary>
	static private string[] g_PrevSceneNameList = new string[8];
	static private int g_PrevSceneNameIndex = 0;

	/// <summary>
	/// The part shown in each layer, keyed by layer folder name such as "Menu".
	/// </summary>
	static private Dictionary<string, UIBase> g_CurrentUI = new Dictionary<string, UIBase>();

	// 管理していたツリー
	static private Dictionary<string, GameObject> g_dObjectList = new Dictionary<string, GameObject>();
	// システム以外のUIパーツ
	static private Dictionary<string, Transform> g_dMenuList = new Dictionary<string, Transform>();
	// ベースの取りまとめ
	static private Dictionary<string, UIBase> g_dUIBaseList = new Dictionary<string, UIBase>();
	// パネルの取りまとめ
	static private Dictionary<string, UIPanel> g_dUIPanelList = new Dictionary<string, UIPanel>();

	// GAME AssetBundle
	static private AssetBundle GameAssetBundle = null;
	// MENU AssetBundle
	static private AssetBundle MenuAssetBundle = null;

	// WebView用URL
	public static string WebViewURL = string.Empty;

	// 戻るボタンを押した時にもどるシーン名
	public  static string ReturnSeqName = string.Empty;

	// SeqValueは各シーケンスに値を渡す
	public static int SeqValue = 0;

	// ダイアログ表示中フラグ
	public static bool isOpenDialog = false;

	// Resource取得済みフラグ
	public static bool isResourceInstalled = false;

	// debug
	static private string DebLastSceneName = null;

	//------------------------------------------------------------
	// MonoBehaviourイベント
	//------------------------------------------------------------
    private void Awake()
	{
		// では全シーンで共通
		if (_instance != null)
		{
			// A later copy removes only this component, leaving the first instance and its static
			// state in charge.
			Destroy(this);
			return;
		}

		_instance = this;
        _Transform = this.transform;

		// Keeps the manager and the UI tree under it across scene loads.
		DontDestroyOnLoad(gameObject);

        if (g_cUIRoot == null)
        {
            g_cUIRoot = this.gameObject.GetComponent<UIRoot>();
        }
	}

	// Use this for initialization
	IEnumerator Start()
	{
		// オーバーレイメニューがクリックされないように管理リストに登録
		foreach(string ui_name in g_dUIList.Keys)
		{
			// ルートの名前を取得
			string folder = g_dUIList[ui_name];

			// ルートの名前と比較して、子として存在しているかを確認しているだけ
			GameObject dst = GameObject.Find("System/UIManager/"+folder+"/"+ui_name);

			// 子として存在してたら
			if ( dst != null )
			{
				// 管理リストに登録
				AddPanelUI(dst);

				// システムほかの初期設定
				if ( folder == "System" )
				{
					// System parts (mask, dialog, loading) start hidden and are shown on demand.
					dst.SetActive(false);
				}
				else if ( folder == "Menu" )
				{
					// 背景は起動的に出っ放しになるので、前の画面としては
					// extern させない
					g_CurrentSceneName = dst.name;
					// A Menu part already in the hierarchy becomes the current screen without
					// entering the history array.
					g_CurrentUI.Add(folder, dst.GetComponent<UIBase>());
				}
			}
		}

		// These lookups only find parts that the loop above registered; a missing part leaves its
		// field null.
		g_cUISYstemMask		= GetGameObject("UISystemMask");
		// The registered component must be a UISystemDialog, or the cast throws.
		g_cUISystemDialog	= (UISystemDialog)GetPanelUI("UISystemDialog");

		UIBase _nowLoading = GetPanelUI("UISystemNowLoading");
		if (_nowLoading != null)
		{
			g_cUISystemNowLoading = _nowLoading.GetComponent<UISystemNowLoading>();
		}

		// 起動から数えて最初の背景が設定されてなかったら表示
		if ( g_CurrentUI.Count == 0 )
		{
            // With no starting screen, the loading overlay is shown here and the title is loaded
            // with NextScene told not to manage the overlay; yielding a Coroutine waits for it to
            // finish.
            yield return CtrlNowLoading(true, true, true);
			yield return NextScene("SeqTitle", false, false);
		}

        // Sets is_as_installed and calls SaveVersion once startup loading completes.
        AuthModel.VersionData.is_as_installed = true;
        AuthModel.Instance.SaveVersion();

		yield break;
	}

	// Update is called once per frame
	void Update () { }
	void LateUpdate() {}

    void OnEnable()
    {

    }

    void OnDisable()
    {

    }

    void OnDestroy()
    {
		// A duplicate destroyed in Awake exits here, so it cannot unload bundles or reset the
		// shared static state.
		if ( _instance != this )
		{
			return;
		}

		// Bundles set by LoadResources are released through the bundle manager.
		if ( GameAssetBundle )
		{
			GameAssetBundle = null;
			AssetBundleManagerValnovan.UnloadAssetBundle(string.Empty, "GAME", GAME_AS_VERSION, true, false);
		}

		if ( MenuAssetBundle )
		{
			MenuAssetBundle = null;
			AssetBundleManagerValnovan.UnloadAssetBundle(string.Empty, "GUI", MENU_AS_VERSION, true, false);
		}

        // Every static field is reset so that a new UIManager starts from empty state.
        _Transform = null;
        g_cUIRoot = null;

		// 常に表示されるパーツ

		// 通常のダイアログ
		g_cUISystemDialog = null;

		// マスクスプライト
		g_cUISYstemMask = null;

		// NowLoading用
		g_cUISystemNowLoading = null;

		// ロード中フラグ
		g_isLoading = false;

		g_CurrentSceneName = null;
		g_PrevSceneName = null;

		for ( int cnt = 0; cnt < g_PrevSceneNameList.Length; cnt++ )
		{
			g_PrevSceneNameList[ cnt ] = null;
		}

		g_PrevSceneNameIndex = 0;

		g_CurrentUI.Clear();

		// 管理していたツリー
		g_dObjectList.Clear();
		// システム以外のUIパーツ
		g_dMenuList.Clear();
		// ベースの取りまとめ
		g_dUIBaseList.Clear();
		// パネルの取りまとめ
		g_dUIPanelList.Clear();

		// WebView用URL
		WebViewURL = string.Empty;

		// 戻るボタンを押した時にもどるシーン名
		ReturnSeqName = string.Empty;

		// SeqValueは各シーケンスに値を渡す
		SeqValue = 0;

		// ダイアログ表示中フラグ
		isOpenDialog = false;

		// Resource取得済みフラグ
		isResourceInstalled = false;

		_instance = null;
    }

	//==============================================================================
	// Remarks	アセットバンドルで保持しているリソースの読み込み
	//==============================================================================
	public static IEnumerator LoadResources()
	{
		// GAMEリソース読み込み(ゲーム中に使う敵とか)
		yield return AssetBundleManagerValnovan.LoadFromLocalStart(string.Empty, "GAME", GAME_AS_VERSION);

		// アセットバンドル取得
		GameAssetBundle = AssetBundleManagerValnovan.GetAssetBundle(string.Empty, "GAME", GAME_AS_VERSION, true);

		// リソースリセット
		AssetBundleManagerValnovan.ResetResource();

		// MENUリソース読み込み
		yield return AssetBundleManagerValnovan.LoadFromLocalStart(string.Empty, "GUI", MENU_AS_VERSION);

		// アセットバンドル取得
		MenuAssetBundle = AssetBundleManagerValnovan.GetAssetBundle(string.Empty, "GUI", MENU_AS_VERSION, true);

		// リソースリセット
		AssetBundleManagerValnovan.ResetResource();
	}

	//==============================================================================
	// Remarks	外部からCoroutineを呼び出せるようにする
	//==============================================================================
	public static Coroutine SetCoroutine(IEnumerator _routine)
	{
		// Coroutines started here belong to the singleton, so they continue across scene loads;
		// _instance must exist or this throws.
		return _instance.StartCoroutine(_routine);
	}

	//==============================================================================
	// Remarks	外部から動いているCoroutineを止めるようにする
	//==============================================================================
	public static void StopCoroutineWithName( string _name )
	{
		_instance.StopCoroutine( _name );
	}

	public static void StopCoroutineAll()
	{
		// Stops every coroutine on the manager, including loads and overlay animations started
		// through SetCoroutine.
		_instance.StopAllCoroutines();
	}

    //==============================================================================h
    // Remarks	次のシーンへ
    //==============================================================================
	public static Coroutine NextScene(string scene_name, bool dispNowLoading = true, bool resetPrevScene = false)
	{
		// Resetting clears the whole history and does not record scene_name; otherwise only parts
		// listed in g_dUIList outside the Overlay layer are recorded.
		if ( resetPrevScene == true )
		{
			for ( int cnt = 0; cnt < g_PrevSceneNameList.Length; cnt++ )
			{
				g_PrevSceneNameList[ cnt ] = null;
			}

			g_PrevSceneNameIndex = 0;
		}
		else if ( g_dUIList.ContainsKey( scene_name ) == true )
		{
			string layer_folder = g_dUIList[scene_name];

			// オーバーレイだったら名前記録する必要無し
			if ( layer_folder != "Overlay" )
			{
				// エラーしない
				if ( g_PrevSceneNameIndex < g_PrevSceneNameList.Length )
				{
					// A screen already in history moves the index back to its slot, so newer
					// entries fall beyond the index and later pushes overwrite them. Example:
					// [SeqTitle, SeqBattle] with index 2, then NextScene("SeqTitle") sets the
					// index to 0, rewrites slot 0 and leaves the index at 1.
					for ( int cnt = 0; cnt < g_PrevSceneNameList.Length; cnt++ )
					{
						if ( g_PrevSceneNameList[ cnt ] == scene_name )
						{
							g_PrevSceneNameIndex = cnt;
						}
					}

					g_PrevSceneNameList[ g_PrevSceneNameIndex ] = scene_name;
					g_PrevSceneNameIndex++;
				}
			}
		}

		// History is updated before LoadUIPanel runs, whether or not that load goes ahead.
		return SetCoroutine(LoadUIPanel(scene_name, dispNowLoading));
	}

	//==============================================================================h
	// Remarks	1つ前のシーンへ
	//==============================================================================
	public static Coroutine PrevScene(int prevIndex = 1, bool dispNowLoading = true)
	{
		// No history, or only the current screen, means nothing to return to; callers get a null
		// Coroutine.
		if ( g_PrevSceneNameIndex <= 1 )
		{
			return null;
		}

		string prev_scene_name = null;

		for ( int cnt = 0; cnt < prevIndex; cnt++ )
		{
			// Each step removes the top entry and picks the one below it. Steps stop at the first
			// entry, so a prevIndex beyond the history goes back to the first screen.
			if ( g_PrevSceneNameIndex > 1 && g_PrevSceneNameIndex <= g_PrevSceneNameList.Length )
			{
				g_PrevSceneNameIndex--;
				// Example: history [SeqTitle, SeqBattle, SeqBattleRePair] with index 3 and
				// prevIndex 1 gives index 2, loads SeqBattle and clears slot 2.
				prev_scene_name = g_PrevSceneNameList[ g_PrevSceneNameIndex - 1 ];
				g_PrevSceneNameList[ g_PrevSceneNameIndex ] = null;
			}
		}

		return SetCoroutine(LoadUIPanel(prev_scene_name, dispNowLoading));
	}

	//==============================================================================h
	// Remarks	指定されたシーンの破棄
	//==============================================================================
	public static Coroutine ReleaseScene(string folder_name)
	{
		// Takes a layer folder name, not a part name, and destroys whatever part is current in
		// that layer.
		return SetCoroutine(UnLoadUIPanel( folder_name ));
	}

	//==============================================================================
	// Remarks	指定のメニューページへ
	//==============================================================================
	static IEnumerator LoadUIPanel(string scene_name, bool dispNowLoading = true)
	{
		// 読み込み管理
		if (g_isLoading == true)
		{
			// A second request while one is loading is dropped after this warning, not queued.
			Debug.LogWarning("LoadUIPanel 今これを読んでるので駄目！:" + DebLastSceneName + "  これを読もうとした:" + scene_name);
			yield break;
		}

		// 読み込み対象が存在してた
		ButtonMask(true);					// クリックを反応させない

		// The mask blocks clicks and this flag rejects other loads until both are reset at the
		// end.
		g_isLoading 	= true;				// 読み込み作業中
		DebLastSceneName = scene_name;		// DebLastSceneNameへ読み込み前の最後のシーン名を格納

		Coroutine NowLoadingCR = null;

		if ( dispNowLoading == true )
		{
			// The overlay opens in parallel and is awaited below, after the previous screen has
			// been removed.
			NowLoadingCR = CtrlNowLoading(true, true, true);
		}

		// 読み込もうとしたパーツがござを破棄しても良いシーンだったら
		string layer_folder = string.Empty;
		string load_folder = string.Empty;

		if ( g_dUIList.ContainsKey( scene_name ) == true )
		{
			layer_folder = g_dUIList[scene_name];

			// システムレイヤとオーバーレイレイヤを持ってる親の名前を取得
			if ( layer_folder == "System" || layer_folder == "Overlay" )
			{
			}
			else
			{
				// Parts outside System and Overlay replace the current screen, so the names shift
				// before the old screen is cleared.
				g_PrevSceneName = g_CurrentSceneName;
				g_CurrentSceneName = scene_name;

				// 直前のシーンが登録されていたら、直前のシーンのござを折る
				if ( g_PrevSceneName != null )
				{
					// Clears the previous screen's layer; with no previous screen, the new part's
					// own layer is used.
					layer_folder = g_dUIList[g_PrevSceneName];
				}

				// 中身が登録されていたら
				if ( g_CurrentUI.ContainsKey(layer_folder) == true )
				{
					// 親の中身を差し替える
					UIBase work_ui = g_CurrentUI[layer_folder];

					// Order matters: unregister, free the layer slot, await OnCloseUI, then
					// destroy. Destroy takes effect at frame end, so two frames pass before
					// garbage collection runs.
					RemovePanelUI(work_ui.gameObject);

					g_CurrentUI.Remove(layer_folder);

                    // GCにかける前にUIBaseのバインド解除処理
                    yield return SetCoroutine(work_ui.OnCloseUI());

                    GameObject.Destroy(work_ui.gameObject);
                    yield return null;
                    yield return null;

                    System.GC.Collect();
                    System.GC.WaitForPendingFinalizers();
                    System.GC.Collect();

                    yield return null;
				}
			}
		}

		// A name missing from g_dUILoadList leaves load_folder empty, which falls through to the
		// GUI bundle below.
		if ( g_dUILoadList.ContainsKey( scene_name ) == true )
		{
			load_folder = g_dUILoadList[scene_name];
		}

		if ( NowLoadingCR != null )
		{
			yield return NowLoadingCR;
		}

		// Restores the new part's layer, since it may have been switched to the previous screen's
		// layer above.
		if ( g_dUIList.ContainsKey( scene_name ) == true )
		{
			layer_folder = g_dUIList[scene_name];
		}

		GameObject resource = null;

		// Only "GAME" selects the game bundle; both bundle fields are set by LoadResources.
		if ( load_folder == "GAME" )
		{
			yield return AssetBundleManagerValnovan.LoadFromAssetBundleStart(GameAssetBundle, load_folder, scene_name, typeof(GameObject));
		}
		else
		{
			yield return AssetBundleManagerValnovan.LoadFromAssetBundleStart(MenuAssetBundle, load_folder, scene_name, typeof(GameObject));
		}

		// The prefab is fetched and the manager's entry for it is unloaded; resource is still used
		// below for its position and for the clone.
		resource = AssetBundleManagerValnovan.GetAssetObject(load_folder, scene_name) as GameObject;

		// リソースの削除
		AssetBundleManagerValnovan.UnloadAssetObject(load_folder, scene_name);

		// 読み込んだパーツが存在してた
		if ( resource )
		{
			// 元の位置を取得しておく
			Vector3 resource_pos = resource.transform.localPosition;

			// 複製
			GameObject root = GameObject.Instantiate(resource) as GameObject;

			// 親として登録するパーツ
			GameObject dst = GameObject.Find("System/UIManager/"+ layer_folder);

			// Strips the clone suffix so the registered name matches the table keys.
			root.name = root.name.Replace("(Clone)", string.Empty);
			root.transform.parent = dst.transform;
			// Resets the scale, then restores the prefab's own local position after reparenting.
			root.transform.localScale = new Vector3(1, 1, 1);
			root.transform.localPosition = resource_pos;

			AddPanelUI(root);

			// UIの一個下に登録するのに一瞬表示しない
			root.SetActive(false);

			// 最後にPanel用のDepthオブジェクトで記録
			// 登録した場合は、表示されるかどうかでも比較する
			yield return null;

            UIBase root_ui = root.GetComponent<UIBase>();

			// Dictionary.Add throws on a duplicate key, so any part still held for this layer,
			// such as an earlier overlay, is replaced.
			if ( g_CurrentUI.ContainsKey(layer_folder) )
			{
				g_CurrentUI.Remove(layer_folder);
			}

			g_CurrentUI.Add(layer_folder, root_ui);

            // Awakeはいますぐだけど、Startは来ないからOnOpenUIで
            yield return SetCoroutine( root_ui.OnOpenUI() );
			yield return null;

			if ( dispNowLoading == true )
			{
				NowLoadingCR = CtrlNowLoading(false, true, true);
			}

			// With the overlay not requested, NowLoadingCR is null and this waits one frame.
			yield return NowLoadingCR;
		}

		// If the prefab was not found, the clone steps are skipped but the flag and mask are still
		// released.
		g_isLoading = false;

		// クリックも反応する
		ButtonMask(false);
	}

	// 素材のみを削除
	static IEnumerator UnLoadUIPanel(string folder_name)
	{
		// 読み込もうとしたパーツがござを破棄しても良いシーンだったら

		// 中身が登録されていたら
		if ( g_CurrentUI.ContainsKey(folder_name) == true )
		{
			// 親の中身を差し替える
			UIBase work_ui = g_CurrentUI[folder_name];

			// Same teardown as in LoadUIPanel: unregister, free the slot, await OnCloseUI,
			// destroy, wait two frames, then collect.
			RemovePanelUI(work_ui.gameObject);

			g_CurrentUI.Remove(folder_name);

            // GCにかける前にUIBaseのバインド解除処理
            yield return SetCoroutine(work_ui.OnCloseUI());

			GameObject.Destroy(work_ui.gameObject);
			yield return null;
			yield return null;

			System.GC.Collect();
			System.GC.WaitForPendingFinalizers();
			System.GC.Collect();

			yield return null;
		}
	}

	//==============================================================================
	// Remarks	管理リストにUIを登録する
	//==============================================================================
	static void AddPanelUI( GameObject ui )
	{
		// Registers by GameObject name in all four lookups. A later object with the same name
		// replaces the earlier one, and components are listed only when present.
		if ( ui == null )
		{
			return;
		}

		// リセット
		if ( g_dObjectList.ContainsKey(ui.name) == true )
		{
			g_dObjectList.Remove(ui.name);
		}

		// 管理リストに登録
		g_dObjectList.Add(ui.name, ui);

		// リセット
		if ( g_dMenuList.ContainsKey(ui.name) == true )
		{
			g_dMenuList.Remove(ui.name);
		}

		// 名前と一致するチャイルドのFolderを取得する
		g_dMenuList.Add(ui.name, ui.transform);

		// リセット
		if ( g_dUIBaseList.ContainsKey(ui.name) == true )
		{
			g_dUIBaseList.Remove(ui.name);
		}

		UIBase scene = ui.GetComponent<UIBase>();

		if ( scene != null )
		{
			g_dUIBaseList.Add( ui.name, scene );
		}

		// リセット
		if ( g_dUIPanelList.ContainsKey(ui.name) == true )
		{
			g_dUIPanelList.Remove(ui.name);
		}

		UIPanel panel = ui.GetComponent<UIPanel>();

		if ( panel != null )
		{
			g_dUIPanelList.Add( ui.name, panel );
		}
	}

	//==============================================================================
	// Remarks	管理リストからUIを削除する
	//==============================================================================
	static void RemovePanelUI( GameObject ui )
	{
		// Removes by name only, so it also drops entries of any other object that shares the name.
		if ( ui == null )
		{
			return;
		}

		// リセット
		if ( g_dObjectList.ContainsKey(ui.name) == true )
		{
			g_dObjectList.Remove(ui.name);
		}

		// リセット
		if ( g_dMenuList.ContainsKey(ui.name) == true )
		{
			g_dMenuList.Remove(ui.name);
		}

		// リセット
		if ( g_dUIBaseList.ContainsKey(ui.name) == true )
		{
			g_dUIBaseList.Remove(ui.name);
		}

		// リセット
		if ( g_dUIPanelList.ContainsKey(ui.name) == true )
		{
			g_dUIPanelList.Remove(ui.name);
		}
	}

	//==============================================================================
	// Remarks	UIを返した方が楽
	//==============================================================================
	public static UIBase GetPanelUI( string _name )
	{
		// Returns null for names never registered or already removed.
		UIBase work = null;

		if ( g_dUIBaseList.ContainsKey(_name) == true )
		{
			work = g_dUIBaseList[_name];
		}

		return work;
	}

	//==============================================================================
	// Remarks	臨時のオブジェクトを返しても上げないと。
	//==============================================================================
	public static GameObject GetGameObject(string _name)
	{
		GameObject work = null;

		if ( g_dObjectList.ContainsKey( _name ) == true )
		{
			work = g_dObjectList[ _name ];
		}

		return work;
	}

	//==============================================================================
	// Remarks	ダイアログを呼ぶ
	//==============================================================================
	public static void OpenDialog(int _type, string _msg, DialogCallBack _callback = null, bool _grey = true, bool _ctrlClose = true)
	{
		// Needs g_cUISystemDialog, which Start sets from the registered System part.
		g_cUISystemDialog.OpenDialog(_type, _msg, _callback, _grey, _ctrlClose);
	}

	//==============================================================================
	// Remarks	ダイアログのボタン文言を変更する
	//==============================================================================
	public static void ChangeButtonMessage(string yes_msg = "YES", string no_msg = "NO", string ok_msg = "OK")
	{
		g_cUISystemDialog.ChangeButtonMessage(yes_msg, no_msg, ok_msg);
	}

	//==============================================================================
	// Remarks	必要サイズが足らない時の処理
	//==============================================================================
	private void ErrorNeedDriveSize(UISystemDialog target, int pressButton)
	{
		Application.Quit();
		target.OnCloseUI();
	}

    /// 表示されているButtonに判定させないようにする
    public static void ButtonMask(bool _flag)
	{
		// Shows or hides the mask object that covers buttons; before Start finds it, calls only
		// log a warning.
		if ( _instance != null && g_cUISYstemMask != null )
		{
			g_cUISYstemMask.SetActive(_flag);
		}
		else
		{
			Debug.LogWarning("##### ButtonMask インスタンスが無いヨー #####");
		}
	}

    /// NowLoadingの表示・非表示
    public static Coroutine CtrlNowLoading(bool _Show, bool _dispBG, bool _Force = false)
	{
		// Non-forced calls do nothing during LoadUIPanel and return null, so other code cannot
		// toggle the overlay mid-load; LoadUIPanel forces its own calls.
		if ( _Force == false && g_isLoading == true )
		{
			return null;
		}

		Coroutine NowLoadingCR = null;
		UIBase target = null;
		UISystemNowLoading NowLoading = null;

		target = GetPanelUI("UISystemNowLoading");

		if ( target != null )
		{
			NowLoading = target.GetComponent<UISystemNowLoading>();
		}

		if ( NowLoading != null )
		{
			// 背景を設定する
			if ( _dispBG == true )
			{
				// ShowBG is set before opening or closing, so the same flag applies to both.
				NowLoading.ShowBG = true;
			}
			else
			{
				NowLoading.ShowBG = false;
			}

			if ( _Show == true )
			{
				NowLoadingCR = SetCoroutine(NowLoading.OnOpenUI());
			}
			else
			{
				NowLoadingCR = SetCoroutine(NowLoading.OnCloseUI());
			}
		}

		// Null when the overlay part is not registered or the call was skipped.
		return NowLoadingCR;
	}

	//==============================================================================
	// Remarks	NowLoadingを呼ぶ
	//==============================================================================
	public static Coroutine ShowNowLoading()
	{
		// These four wrappers pick show or hide and background on or off, all non-forced.
		return CtrlNowLoading(true, true, false);
	}

	//==============================================================================
	// Remarks	NowLoadingを非表示
	//==============================================================================
	public static Coroutine HideNowLoading()
	{
		return CtrlNowLoading(false, true, false);
	}

	//==============================================================================
	// Remarks	NowLoadingを呼ぶ 背景なし
	//==============================================================================
	public static Coroutine ShowNowConnecting()
	{
		return CtrlNowLoading(true, false, false);
	}

	//==============================================================================
	// Remarks	NowLoadingを非表示 背景なし
	//==============================================================================
	public static Coroutine HideNowConnecting()
	{
		return CtrlNowLoading(false, false, false);
	}
}
