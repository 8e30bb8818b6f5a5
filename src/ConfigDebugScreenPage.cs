/*
 * Debug-screen page that pages through the IDataInspector implementations of one category. Awake
 * instantiates every concrete implementation found by reflection and keeps those whose category
 * matches the serialized dataInspectorCategory. The page index is saved in PlayerPrefsX under a
 * per-category key and wrapped by the inspector count. Update refreshes the labels from the
 * current inspector, and OnGUI draws a button that toggles the inspector's own GUI, showing or
 * hiding the clear super shield when that state flips. Page changes and disabling first close any
 * open GUI.
 */
using UnityEngine;
using System.Collections.Generic;
using Beltelio.Scene;

/**
 * Configデバッグ画面のページ。
 * 
 */
public class ConfigDebugScreenPage : BaseScript {

	internal static float UpdateInterval = 0.1f; // ラベル更新間隔


	private float timer = 0f; // 更新時に0に戻す

	[SerializeField] private UILabel pageNumLabel;
	[SerializeField] private UILabel titleLabel;
	[SerializeField] private UILabel configTextLabel;

	public override void Awake() {
		base.Awake();

		Setup();
	}


	// 表示でアクセスされるキー。
	private string indexPlayerPrefsKey{
		// Appending the category gives each category its own saved page index.
		get { return "niku_current_data_inspector_page_index" + dataInspectorCategory; }
	}

	// 確認したい情報種別のカテゴリを設定しておけば該当するものが出る
	[SerializeField] protected string dataInspectorCategory = string.Empty;
	public List<IDataInspector> dataInspectorList = new List<IDataInspector>(); // 対応するクラスのインスタンスリスト

	private int currentIndexInner{
		get { return PlayerPrefsX.GetInt(indexPlayerPrefsKey, 0); }
		set { PlayerPrefsX.SetIntAndSave(indexPlayerPrefsKey, value); }
	}

	private int dataInspectorCount{ // データを持っているページ数
		get{ return dataInspectorList.Count; }
	}
	private bool hasDataInspector{ // データを持っているかどうか
		get{ return dataInspectorCount > 0; }
	}

	private int currentIndex{ // データを持っているページ数で補正したインデックス
		// The stored value can exceed the count if fewer inspectors are found later, so it is
		// reduced modulo the count. With no inspectors the index is 0.
		get{ return hasDataInspector ? currentIndexInner % dataInspectorCount : 0; }
		// Adding the count before % lets -1 wrap to the last page: with 3 inspectors, -1 gives
		// (-1+3)%3 = 2, and 3 gives 0.
		set { currentIndexInner = hasDataInspector ? (value + dataInspectorCount) % dataInspectorCount : 0; }
	}

	private IDataInspector currentDataInspector{
		// Indexing throws on an empty list, so every caller checks hasDataInspector first.
		get{ return dataInspectorList[currentIndex]; }
	}



	/*
	 * List初期化
	 * 対応するクラスのインスタンスリストを作る
	 */
	private void Setup(){
		// Clearing first means only the reflection result remains in the list.
		dataInspectorList.Clear();

		List<System.Type> classList = ReflectionHelper.GetConcreteClassList(typeof(IDataInspector));

		foreach(System.Type type in classList){
			IDataInspector dataInspector = System.Activator.CreateInstance(type) as IDataInspector;

			// カテゴリ一致してたらリストに入れる
			if(dataInspector.dataInspectorCategory == dataInspectorCategory){
				dataInspectorList.Add(dataInspector);
			}
		}
	}

	public void OnGUI() {
		if (!hasDataInspector || !currentDataInspector.hasGUI)
			return;

		bool isShowingGUI = currentDataInspector.isShowingGUI;

		if (GUILayout.Button(isShowingGUI ? "Hide GUI" : "Show GUI", GUILayout.MinWidth(Screen.width / 2), GUILayout.MaxWidth(Screen.width / 2), GUILayout.MinHeight(Screen.height / 12))) {
			isShowingGUI = !isShowingGUI;
		}
		
		if (isShowingGUI)
			currentDataInspector.OnGUI();

		// The shield is shown or hidden only on the frame the state changes, not on every OnGUI
		// call.
		if (currentDataInspector.isShowingGUI != isShowingGUI) {
			if (isShowingGUI)
				ShieldManager.Instance.ShowClearSuperShield();
			else 
				ShieldManager.Instance.HideClearSuperShield();
		}

		// This is written back last so the comparison above sees the previous state.
		currentDataInspector.isShowingGUI = isShowingGUI;
	}

	/*
	 * 文字列更新
	 */
	public void Update(){
		timer += Time.unscaledDeltaTime;

		if(timer > UpdateInterval){
			// Subtracting instead of resetting to zero keeps the leftover time, so labels refresh
			// about once per UpdateInterval of unscaled time on average.
			timer -= UpdateInterval;

			UpdateLabel();
		}
	}


	/*
	 * 文字列更新
	 */
	private void UpdateLabel(){
		if(hasDataInspector){
			pageNumLabel.text = string.Format("{0}/{1}", currentIndex + 1, dataInspectorCount);
			titleLabel.text = "■" + currentDataInspector.title;
			configTextLabel.fontSize = currentDataInspector.fontSize;
			configTextLabel.text = currentDataInspector.configText;
		}
	}


	/*
	 * 無効化のタイミングでしないといけない事
	 */
	private void OnDisable() {
		OnChangeDataInspector();
	}

	/*
	 * 前後ボタンクリックで閉じるようにするなど
	 */
	private void OnChangeDataInspector() {
		// Without this, the shield shown for the open GUI would stay up after switching pages or
		// disabling.
		if (hasDataInspector && currentDataInspector.isShowingGUI) {
			currentDataInspector.isShowingGUI = false;
			ShieldManager.Instance.HideClearSuperShield();
		}
	}




	// 「次へ」ボタンクリック
	public void OnClickRightButton(){
		OnChangeDataInspector();
		// This passes through the wrapping setter, so stepping past the last page returns to the
		// first.
		currentIndex++;
		UpdateLabel();
	}

	// 「前へ」ボタンクリック
	public void OnClickLeftButton(){
		OnChangeDataInspector();
		currentIndex--;
		UpdateLabel();
	}
}
