/*
 * Spawns buff and debuff text effects, chosen by CHRBUFFTYPE, at a fixed spot. It raises the
 * panel's starting render queue by one for each effect shown and lowers the counter when one is
 * cleared. The first instance becomes Instance.
 */
using UnityEngine;

/// <summary>
/// ステータス上昇用エフェクト
/// </summary>
public class StatusChangeEffect : MonoBehaviour
{
	[SerializeField]	private GameObject[] G_TextEffectObjects;
	[SerializeField]	private UIPanel G_MyPanel;

	int DepthNum = 1000;

	#region 単一インスタンス
	static StatusChangeEffect _instance = null;
	public static StatusChangeEffect Instance{
		get{return _instance;}
	}
	
	/// <summary>
	/// awake
	/// </summary>
	void Awake () {
		if (_instance != null) {
			Destroy (gameObject);
			return;
		}
		
		_instance = this;
	}
	
	/// <summary>
	/// on destroy
	/// </summary>
	void OnDestroy () {
	}
	#endregion

	/// <summary>
	/// 初期化
	/// </summary>
	/// <returns>成功：true　失敗：false</returns>
	bool Initialize () {
		
		return true;
	}
	
	void Start() {
		if (!Initialize()) {
			Debug.LogError("Initialize error :" + GetType().FullName);
		}
	}
	
	void Update () {
	}
	
	/// <summary>
	/// エフェクト表示
	/// </summary>
	public GameObject SetTextEffect(NIKU_ENUMS.CHRBUFFTYPE _type, UIWidget _tgtwidget = null) {

		// Every text appears 220 units below this object's origin.
		Vector3 _pos = new Vector3(0f, -220f, 0f);
		GameObject _obj = null;
		_obj = Instantiate(_instance.G_TextEffectObjects[(int)_type], _pos, Quaternion.LookRotation(Vector3.forward)) as GameObject;
		NGUITools.SetLayer(_obj, _instance.gameObject.layer);
		// The counter starts at 1000. The first call sets the panel to 1000 and leaves the counter
		// at 1001, and the next call sets 1001.
		G_MyPanel.startingRenderQueue = DepthNum;
		_obj.transform.parent = transform;
		_obj.transform.localScale = new Vector3(1f, 1f, 1f);
		_obj.transform.localPosition = _pos;
		if(_tgtwidget != null){
			RenderQueueAdjuster _rq = _obj.GetComponentInChildren<RenderQueueAdjuster>();
			_rq.targetWidget = _tgtwidget;
		}
		DepthNum++;
		return _obj;
	}

	public void ClrTextEffect(GameObject _obj){
		if(_obj != null){
			Destroy(_obj);
			// Only a non-null object lowers the counter, which keeps it in step with SetTextEffect
			// calls.
			DepthNum--;
		}
	}

	public void SetTextEffectDisp(bool _flag){
		GameObject _parent = gameObject;
		if(_parent != null){
			// Turning off this object also hides every text effect parented under it.
			_parent.SetActive(_flag);
		}
	}
}
