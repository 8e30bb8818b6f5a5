/*
 * Spawns particle prefabs under this object, taken by EFCNO from a serialized array or, for
 * EFCNO.CNT, from the current battle skill effect. Effects spawned with a parent object go into a
 * list, and Update copies each parent's local position onto its effect every frame until all
 * tracked effects are gone. Other helpers attach KO smoke or skill effects to a given character
 * object, or return inactive clones for the caller to place and activate. The first instance
 * becomes Instance, and any later one destroys its GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// パーティクル管理用クラス
/// </summary>
public class ParticleEffect : MonoBehaviour 
{
	/// <summary>エフェクト番号</summary>
	public enum EFCNO
	{
		/// <summary>爆弾着火</summary>
		FIREBOMB = 0,
		/// <summary>ファイアーイヤリング着火</summary>
		FIREBOMBCHARA,
		/// <summary>瓶ボマー着火</summary>
		FIREBOMBROPE,
		/// <summary>ベアテイル炎</summary>
		RAINTAILFIRE,
		/// <summary>親粘着用バルデ</summary>
		BARDEWIREROPE,
		/// <summary>対竜巻</summary>
		ANTITORNADO,
		/// <summary>
		/// The order must match the G_EffectObjects array, since SetEffect indexes it by these
		/// values. CNT is not an effect slot; it tells SetEffect to use the skill effect instead.
		/// </summary>
		DAMAGEHOLE,
		POISONSMOKE,
		POPNOENEMYSMOKE,

		/// <summary>エフェクトの数</summary>
		CNT
	}

	[SerializeField] private GameObject[] G_EffectObjects;
	/// <summary>
	/// This prefab is cloned by SetBossKoSmokeEffect.
	/// </summary>
	[SerializeField] private GameObject G_BossKoSmokeObj;	// ボスKO時煙

	#region 単一インスタンス
	static ParticleEffect _instance = null;
	public static ParticleEffect Instance{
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

	/// <summary>親子付けするParticleのList</summary>
	List<ParentParticle> ParentParticleObj = new List<ParentParticle>();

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

		// A destroyed Unity object compares equal to null, so entries whose effect has died are
		// skipped rather than moved.
		if(ParentParticleObj.Count > 0){
			foreach(var _obj in ParentParticleObj){
				if(_obj.EffectObj != null){
					_obj.ParticleEffectTrans.localPosition = _obj.ParentTrans.localPosition;
				}					
			}

			// The list is cleared only once every entry's effect is gone. While any one is still
			// alive, dead entries stay in the list.
			bool _flg = false;
			foreach(var _obj in ParentParticleObj){
				if(_obj.EffectObj != null){
					_flg = false;
					break;
				}else{
					_flg = true;
				}
			}

			if(_flg){	// 全部消えてるかどうか
				ParentParticleObj.Clear();
			}
		}
	}

	/// <summary>
	/// エフェクト表示
	/// </summary>
	public GameObject SetEffect(float _dx, float _dy, [System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(null)]UIWidget _tgtwidget, [System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(EFCNO.CNT)] EFCNO _efcno, bool _autodead_flg = false, float _autodead_time = 0f, GameObject _parent_obj = null, int _effectNum = 1) {
		Vector3 _pos = new Vector3(_dx, _dy, 0f);
		GameObject _obj = null;
		if(_efcno != EFCNO.CNT) {
			_obj = Instantiate(G_EffectObjects[(int)_efcno], _pos, Quaternion.LookRotation(Vector3.forward)) as GameObject;
		}else{
			// EFCNO.CNT, the default, clones whatever SeqBattle.GetSkillEffect returns.
			_obj = Instantiate(SeqBattle.GetSkillEffect(), _pos, Quaternion.LookRotation(Vector3.forward)) as GameObject;
		}
		NGUITools.SetLayer(_obj, _instance.gameObject.layer);
		// The clone is created at _pos and then parented. Parenting keeps the world position, so
		// localPosition is set again to make _pos coordinates local to this object.
		_obj.transform.parent = transform;
		_obj.transform.localScale = new Vector3(1f, 1f, 1f);
		_obj.transform.localPosition = _pos;

		// Update follows only the parent's local position, not its rotation or scale.
		if(_parent_obj != null){	// エフェクトの親があったら
			ParentParticle _parent_particle = new ParentParticle(_obj.transform, _parent_obj.transform, _obj);
			ParentParticleObj.Add(_parent_particle);
		}

		if(_tgtwidget != null){
			// The widget goes to the first RenderQueueAdjuster found in the clone or its children,
			// if there is one.
			RenderQueueAdjuster _rq = _obj.GetComponentInChildren<RenderQueueAdjuster>();
			if(_rq != null){
				_rq.targetWidget = _tgtwidget;
			}
		}

		// With the flag false, the effect lives until something else destroys it.
		if(_autodead_flg){
			Destroy(_obj, _autodead_time);
		}
		
		return _obj;
	}
	
	/// <summary>
	/// This Vector2 overload forwards its x and y to the float overload with the same defaults.
	/// </summary>
	public GameObject SetEffect(Vector2 _pos, [System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(null)]UIWidget _tgtWidget, [System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(EFCNO.CNT)] EFCNO _efcNo, bool _autodeadFlg = false, float _autodeadTime = 0f, GameObject _parentObj = null, int _effectNum = 1){
		return SetEffect(_pos.x, _pos.y, _tgtWidget, _efcNo, _autodeadFlg, _autodeadTime, _parentObj, _effectNum);
	}

	/// <summary>
	/// Boss KO時の煙
	/// </summary>
	/// <param name="_chrballL1_L23">親Obj</param>
	public void SetBossKoSmokeEffect(GameObject _chrballL1_L23)
	{
		GameObject _obj = null;
		_obj = Instantiate(G_BossKoSmokeObj, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
		// The smoke is built inactive under the given object's transform and layer at that
		// object's origin, then switched on and destroyed after 1.5 seconds.
		_obj.SetActive(false);
		NGUITools.SetLayer(_obj, _chrballL1_L23.layer);
		_obj.transform.parent = _chrballL1_L23.transform;
		_obj.transform.localScale = new Vector3(1f, 1f, 1f);
		_obj.transform.localPosition = Vector3.zero;
	
		_obj.SetActive(true);
		Destroy(_obj, 1.5f);
	}
	
	/// <summary>
	/// 止まり状態用エフェクト
	/// </summary>
	/// <param name="_chrballL1_L23">親Obj</param>
	public void SetActionStopSpEffect(GameObject _chrballL1_L23){

		Vector3 v = Vector3.zero;
		GameObject _obj = null;
		_obj = Instantiate(SeqBattle.GetSkillEffect(), v, Quaternion.LookRotation(Vector3.forward)) as GameObject;
		_obj.SetActive(false);
		NGUITools.SetLayer(_obj, _chrballL1_L23.layer);
		_obj.transform.parent = _chrballL1_L23.transform;
		// Drawn 1.5 times larger in x and y than the skill prefab, and destroyed after 2.5
		// seconds.
		_obj.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
		_obj.transform.localPosition = Vector3.zero;
	
		_obj.SetActive(true);
		Destroy(_obj, 2.5f);
	}

	/// <summary>
	/// 場に出す用エフェクト
	/// </summary>
	/// <param name="_common_effect">場に出すエフェクトSTYLE</param>
	/// <param name="tmppos">出す位置</param>
	/// <param name="_zang">回転角度</param>
	public GameObject SetNoseFefensingSpEffect(GameObject _common_effect, Vector3 tmppos, double _zang) {
		// Returned inactive and with no timed destruction, so activating and destroying it falls
		// to the caller. _zang is a z rotation in degrees.
		GameObject _obj = null;
		_obj = Instantiate(_common_effect, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
		_obj.SetActive(false);
		NGUITools.SetLayer(_obj, _instance.gameObject.layer);
		_obj.transform.parent = transform;
		_obj.transform.localScale = new Vector3(1f, 1f, 1f);
		_obj.transform.localPosition = tmppos;
		_obj.transform.localRotation = Quaternion.Euler(0f, 0f, (float)_zang);
		
		return _obj;
	}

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

	/// <summary>
	/// キャラの位置に現在のスキルエフェクトを弾けさせる
	/// </summary>
	public GameObject EffectBurstCreate(ChrStatus _sts){
		// Spawns the current skill effect at the character's current x and y and destroys it after
		// 1.5 seconds, with no widget and no parent tracking.
		return SetEffect(_sts.nowpos.x, _sts.nowpos.y, null, EFCNO.CNT, true, 1.5f);
	}
}
