/*
 * Clones a given prefab under this object's transform and layer, resets its local transform, and
 * returns it inactive, so the caller must activate it.
 */
using UnityEngine;

/// <summary>
/// パーティクル管理用クラス(親子設定用)
/// </summary>
public class OverParticleEffect : MonoBehaviour {

	#region 単一インスタンス
	static OverParticleEffect _instance = null;
	/// <summary>インスタンス</summary>
	public static OverParticleEffect Instance{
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
	#endregion

	/// <summary>
	/// エフェクト表示
	/// </summary>
	public GameObject SetOhertEffect(GameObject _obj, float _suicide = 0f){

		var _effect_obj = (GameObject)Instantiate(_obj, Vector3.zero, Quaternion.LookRotation(Vector3.forward));
		_effect_obj.SetActive(false);
		NGUITools.SetLayer(_effect_obj, _instance.gameObject.layer);
		_effect_obj.transform.parent = transform;
		_effect_obj.transform.localScale = Vector3.one;
		_effect_obj.transform.localPosition = Vector3.zero;
		_effect_obj.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
		
		// A lifetime of zero or less leaves destruction to the caller. Otherwise the clone is
		// destroyed after that many seconds.
		if(_suicide > 0f){
			Destroy(_effect_obj, _suicide);
		}

		return _effect_obj;
	}
}
