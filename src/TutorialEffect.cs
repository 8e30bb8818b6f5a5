/*
 * Spawns tutorial prefabs chosen by TutorialNo and keeps a reference to the last instance of each.
 * Later calls use those references to show, hide or destroy the hand and the two skill arrows. The
 * hand is handled on its own, while the two arrows are always handled together. The first instance
 * becomes Instance, and later ones destroy their GameObject.
 */
using UnityEngine;

/// <summary>
/// チュートリアルエフェクト管理用クラス
/// </summary>
public class TutorialEffect : MonoBehaviour {
	/// <summary>エフェクト番号</summary>
	public enum TutorialNo
	{
		/// <summary>引っ張る指アイコン</summary>
		TutorialPullHand = 0,
		/// <summary>
		/// These values index G_PrefabObjects, so the order of the array in the inspector must
		/// follow this enum.
		/// </summary>
		TutorialSkillArrow1,
		TutorialSkillArrow2,

		/// <summary>エフェクトの数</summary>
		Cnt
	}

	/// <summary>ロープ用チュートエフェクト</summary>
	GameObject G_TutorialPullHandObj;
	/// <summary>スキル用チュートエフェクト</summary>
	GameObject G_TutorialSkillArrowObj1;
	/// <summary>スキル用チュートエフェクト</summary>
	GameObject G_TutorialSkillArrowObj2;

	/// <summary>
	/// Holds the prefabs, indexed by TutorialNo.
	/// </summary>
	[SerializeField] private GameObject[] G_PrefabObjects;
	
	#region 単一インスタンス
	static TutorialEffect _instance = null;
	public static TutorialEffect Instance{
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

	/// <summary>親子付けParticle用クラス</summary>
	class ParentParticle{
		/// <summary>パーティクルTransform</summary>
		public Transform ParticleEffectTrans;
		/// <summary>親Transform</summary>
		public Transform ParentTrans;
		/// <summary>Effect自体</summary>
		public GameObject EffectObj;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="_particle_effect_trans">パーティクルTransform</param>
		/// <param name="_parent_trans">親Transform</param>
		/// <param name="_effect_obj">EffectObj</param>
		public ParentParticle(Transform _particle_effect_trans, Transform _parent_trans, GameObject _effect_obj){
			ParticleEffectTrans = _particle_effect_trans;
			ParentTrans = _parent_trans;
			EffectObj = _effect_obj;
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	/// <returns>成功：true　失敗：false</returns>
	bool Initialize () {
		
		return true;
	}
	
	void Start() {
		if (!Initialize()) {
			Debug.LogError("Initialize erro :" + GetType().FullName);
		}
	}
	
	void Update () {
	}

	/// <summary>
	/// プレファブ表示
	/// </summary>
	/// <param name="_dx">表示位置(横)</param>
	/// <param name="_dy">表示位置(縦)</param>
	/// <param name="_efcno">表示エフェクトナンバー</param>
	public void SetPrefab(float _dx, float _dy, TutorialNo _efcno) {
		
		Vector3 _pos = new Vector3(_dx, _dy, 0f);
		Quaternion _qua;
		GameObject _obj = null;
		// The clone keeps the prefab's own world rotation instead of a fixed facing.
		_qua = G_PrefabObjects[(int)_efcno].transform.rotation;
		_obj = Instantiate(G_PrefabObjects[(int)_efcno], _pos, _qua) as GameObject;
		NGUITools.SetLayer(_obj, _instance.gameObject.layer);
		_obj.transform.parent = transform;
		_obj.transform.localScale = new Vector3(1f, 1f, 1f);
		// Set after parenting so that the position is local to this object.
		_obj.transform.localPosition = _pos;

		// A second call with the same number overwrites the stored reference. The earlier clone
		// stays in the scene but can no longer be reached by the Disp or Destroy methods.
		switch(_efcno){
		case TutorialNo.TutorialPullHand:
			G_TutorialPullHandObj = _obj;
			break;
		case TutorialNo.TutorialSkillArrow1:
			G_TutorialSkillArrowObj1 = _obj;
			break;
		case TutorialNo.TutorialSkillArrow2:
			G_TutorialSkillArrowObj2 = _obj;
			break;
		}
	}

	/// <summary>
	/// ロープ用チュートエフェクト表示
	/// </summary>
	/// <param name="_b">表示する:true 表示しない:false</param>
	public void TutorialPullHandDisp(bool _b){
		// Does nothing before SetPrefab has run or after the destroy call.
		if(G_TutorialPullHandObj != null){
			G_TutorialPullHandObj.SetActive(_b);
		}
	}

	/// <summary>
	/// ロープ用チュートエフェクトDestroy
	/// </summary>
	public void TutorialPullHandDestroy(){
		if(G_TutorialPullHandObj != null){
			Destroy(G_TutorialPullHandObj);
			// Clearing the field makes later Disp and Destroy calls do nothing until SetPrefab
			// runs again.
			G_TutorialPullHandObj = null;
		}
	}

	/// <summary>
	/// スキル用チュートエフェクト表示
	/// </summary>
	/// <param name="_b">表示する:true 表示しない:false</param>
	public void TutorialSkillArrowDisp(bool _b){
		// Either arrow may be missing, so each one is checked on its own.
		if(G_TutorialSkillArrowObj1 != null){
			G_TutorialSkillArrowObj1.SetActive(_b);
		}
		if(G_TutorialSkillArrowObj2 != null){
			G_TutorialSkillArrowObj2.SetActive(_b);
		}
	}

	/// <summary>
	/// スキル用チュートエフェクトDestroy
	/// </summary>
	public void TutorialSkillArrowDestroy(){
		if(G_TutorialSkillArrowObj1 != null){
			Destroy(G_TutorialSkillArrowObj1);
			G_TutorialSkillArrowObj1 = null;
		}
		if(G_TutorialSkillArrowObj2 != null){
			Destroy(G_TutorialSkillArrowObj2);
			G_TutorialSkillArrowObj2 = null;
		}
	}
}
