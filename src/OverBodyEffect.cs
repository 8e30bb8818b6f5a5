/*
 * Spawns short-lived effect prefabs from a serialized array under this object, and returns array
 * entries by index. The first instance becomes the static Instance, and any later one destroys its
 * GameObject.
 */
using UnityEngine;
using Niku.Models.Data;
using Valtetec.Models.Data;

/// <summary>
/// オーバーボディアイテム用クラス
/// </summary>
public class OverBodyEffect : MonoBehaviour {
	/// <summary>エフェクト番号</summary>
	public enum OverBodyEffects{
		/// <summary>face_1</summary>
		Type1Face = 0,
		/// <summary>full_1</summary>
		Type2Full,
		/// <summary>face_2</summary>
		Type3Fire,
		/// <summary>face_3</summary>
		Type3Bomb,
		/// <summary>カウンター</summary>
		CNT,
	}

	/// <summary>オーバーボディタイプ</summary>
	public enum OverBodyPos{
		/// <summary>顔狙い</summary>
		FACE = 0,
		/// <summary>ボディ狙い</summary>
		FULL,
		/// <summary>カウンター</summary>
		CNT,
	}

	[SerializeField]	private GameObject[] G_OverBodyObjects;

	#region 単一インスタンス
	static OverBodyEffect _instance = null;
	public static OverBodyEffect Instance{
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
	/// エフェクトセット
	/// </summary>
	/// <param name="_pos">エフェクト位置情報</param>
	/// <param name="_type">使うエフェクト</param>
	public void SetEffect(Vector3 _pos, Valtetec.Models.Data.RoundEnemyData.OverBodyType _type){
		// The type value is shifted down by one and must land in 0..1, which is below
		// OverBodyPos.CNT. Only types whose integer value is 1 or 2 spawn anything, using array
		// slots 0 and 1, and other values do nothing.
		int _index = (int)_type - 1;
		if( (int)OverBodyPos.CNT > _index && _index > -1 ){
			GameObject _obj = null;
			_obj = Instantiate(_instance.G_OverBodyObjects[_index], _pos, Quaternion.LookRotation(Vector3.forward)) as GameObject;
			NGUITools.SetLayer(_obj, _instance.gameObject.layer);
			// Parenting keeps the world position, so localPosition is set again afterwards to read
			// _pos in this object's local space. Each clone is destroyed after 3.5 seconds.
			_obj.transform.parent = transform;
			_obj.transform.localScale = new Vector3(1f, 1f, 1f);
			_obj.transform.localPosition = _pos;
			Destroy(_obj, 3.5f);
		}
	}

	/// <summary>
	/// エフェクト取得
	/// </summary>
	/// <param name="_type">使うエフェクト</param>
	public GameObject GetEffect(OverBodyEffects _type){
		// Returns the prefab itself, not a clone. The enum value is the array index.
		return G_OverBodyObjects[(int)_type];
	}
}
