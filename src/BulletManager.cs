/// <summary>
/// BulletManager
/// </summary>
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// バレットマネージャー
/// </summary>
public class BulletManager : MonoBehaviour 
{
	// ----------------------------------------------
	// 定数定義
	// ----------------------------------------------
	private const int DEFULT_DEPTH = 4000;	// レイヤーパネルの通常DEPTH
	/// <summary>
	/// Render-queue start used by SetBulletPanelDepthUpDown(true); DEFULT_DEPTH is used for false.
	/// </summary>
	private const int BOSSKO_DEPTH = 4352; // TOWN_BOSS_KO_PZベースの上


	/// <summary>
	/// Spawn position that CreateBullet gives every new bullet, first as world position and then
	/// again as local position.
	/// </summary>
	private shielded_float INIT_DISPPOS_X = 2000.0f;	///< 表示初期位置x
	private shielded_float INIT_DISPPOS_Y = 2000.0f;	///< 表示初期位置y

    // ----------------------------------------------
    // クラスメンバ
    // ----------------------------------------------
    public enum BULLETTYPE
    {
        /// <summary>
        /// NONE is -1 and the rest count up from 0, so each value between them indexes G_BulletRack
        /// in CreateBullet. CNT comes out as 11, the number of types listed before it.
        /// </summary>
        NONE = -1,
        PENTAGON = 0,
        BLACKHOLE ,
        VOLCANOBUL,
        DEVILSHARK,
        COMBOSPREAD ,
        COMBOSHOOT  ,
        COMBOSHARE  ,
        MONGOLBOMBER,
        COMBOHOMING,
		COMBOPIERCEHOMING,
		GUN_N,
		CNT ,
    }

	/// <summary>
	/// Stays false until Initialize succeeds from FixedUpdate.
	/// </summary>
	private bool G_Initialized;				///< 初期化フラグ
	private UIPanel G_LayerPanel;			///< 使用レイヤーパネル
	private Transform G_MyTransform;		///< 参照するトランスフォーム
	/// <summary>
	/// Registered bullets. A bullet's index in this list is the id that every id-taking method
	/// below uses. The list is null until Initialize runs.
	/// </summary>
	private List<Bullet> G_BulletObjList;	///< プロップストック
	/// <summary>
	/// Prefabs, indexed by BULLETTYPE value.
	/// </summary>
	public GameObject[] G_BulletRack;		///< プロパティ読込用

    // ----------------------------------------------
    // 一発ネタメソッド作成用クラス
    // ----------------------------------------------
    public BulletManager(){}

	// ----------------------------------------------
	// プロパティ定義	
	// ----------------------------------------------
	private static BulletManager _instance = null;
	public static BulletManager Instance
	{
		get { return _instance; }
	}
	/// <summary>
	/// Reports whether FixedUpdate has found the panel and created the list.
	/// </summary>
	public bool BulletInitialize
	{
		get { return G_Initialized; }
	}

	// ----------------------------------------------
	// 初期化用関数
	// ----------------------------------------------
	/// <summary>
	/// 初期化
	/// </summary>
	private bool Initialize()
	{
		// The panel is looked up under SeqBattle's object. Initialize returns false while no panel
		// is found, and FixedUpdate tries again on the next step.
		if(G_LayerPanel == null)
		{
            if ((G_LayerPanel = SeqBattle.Instance.transform.FindChild("LayerMove/LayerTOP/R4000").GetComponent<UIPanel>()) == null)
            {
				return false;
			}
		}
		
		// Creates a fresh, empty list on each successful call. Entry needs this list, so bullets
		// cannot register before the first successful FixedUpdate.
		G_BulletObjList = new List<Bullet>();
		return true;
	}
	private void OnDestroy()
	{
		// Only the registered singleton clears. A duplicate destroyed in Awake leaves the shared
		// list alone.
		if(_instance != this) return;
		Clear();
		G_BulletObjList = null;
		_instance = null;
	}

	// ----------------------------------------------
	// unity標準関数オーバーライド
	// ----------------------------------------------
	// Initializeが呼ばれる前に呼ばれる
	private void Awake()
	{
		G_MyTransform = transform;
		// A duplicate destroys only this component, not its GameObject.
		if(_instance != null)
		{
			Destroy(this);
			return;
		}
		_instance = this;
		G_Initialized = false;
		G_LayerPanel = null;

		DontDestroyOnLoad(gameObject);
	}
	// 初期化専用
	private void Start()
	{
	}
	// 実行用
	void FixedUpdate()
	{
		// Initialization is tried on every physics step until it succeeds.
		if(!G_Initialized)
		{
			if(!(G_Initialized = Initialize()))
			{
				return;
			}
		}
	}
	
	// ----------------------------------------------
	// オブジェクト生成関連
	// ----------------------------------------------
	/// <summary>
	/// バレットオブジェクトを生成(プレハブから指定タイプのバレットオブジェクトを生成します)
	/// </summary>
	public static void CreateBullet(BULLETTYPE _type)
	{
        // Instantiates the prefab for _type at the spawn position and sets its type. This method
        // does not call Entry.
        Vector3 pos = new Vector3((float)_instance.INIT_DISPPOS_X, (float)_instance.INIT_DISPPOS_Y, 0.0f);
        GameObject obj = Instantiate(_instance.G_BulletRack[(int)_type],
                                       pos, Quaternion.LookRotation(Vector3.forward)) as GameObject;
        obj.layer = _instance.gameObject.layer;
		// Setting parent keeps the world position, so localPosition is set again afterwards to
		// place the bullet at the spawn point relative to the manager.
		obj.transform.parent = _instance.G_MyTransform;
		obj.transform.localPosition = pos;
		obj.transform.localScale = Vector3.one;

		// The prefab must carry a Bullet component. BulletType is what the type-filtered methods
		// compare against.
		Bullet bul = obj.GetComponent<Bullet>();
		bul.BulletType =_type;
	}
	/// <summary>
	/// 管理リストに登録
	/// </summary>
	public static void Entry(Bullet _obj)
	{
		_instance.G_BulletObjList.Add(_obj);
	}

	/// <summary>
	/// 消去
	/// </summary>
	public static void StopAll()
	{
		if(_instance.G_BulletObjList == null) return;

		for(int i=0;i<_instance.G_BulletObjList.Count;++i)
		{
			_instance.G_BulletObjList[i].StopAnime();
		}
	}
	/// <summary>
	/// 消去
	/// </summary>
	public static void StopTypeBullet(BULLETTYPE _type)
	{
		if(_instance.G_BulletObjList == null) return;
		
		for(int i=0;i<_instance.G_BulletObjList.Count;++i)
		{
			if(_instance.G_BulletObjList[i].BulletType == _type)
			{
				_instance.G_BulletObjList[i].StopAnime();
			}
		}
	}
	/// <summary>
	/// 消去
	/// </summary>
	public static void PoseTypeBullet(BULLETTYPE _type)
	{
		if(_instance.G_BulletObjList == null) return;
		
		for(int i=0;i<_instance.G_BulletObjList.Count;++i)
		{
			if(_instance.G_BulletObjList[i].BulletType == _type)
			{
				_instance.G_BulletObjList[i].PoseAnimeMove();
			}
		}
	}
	/// <summary>
	/// 影
	/// </summary>
	public static void PoseBullet(int _id)
	{
		// Ignores an out-of-range id or a missing list. Most per-id methods below use the same
		// guard.
		if((_instance.G_BulletObjList == null) || (_id < 0) || (_id >= _instance.G_BulletObjList.Count)) return;
		
		_instance.G_BulletObjList[_id].PoseAnimeMove();
	}
	/// <summary>
	/// 影
	/// </summary>
	public static void StopBullet(int _id)
	{
		if((_instance.G_BulletObjList == null) || (_id < 0) || (_id >= _instance.G_BulletObjList.Count)) return;
		
		_instance.G_BulletObjList[_id].StopAnime();
	}
	/// <summary>
    /// 親のポーズ探知によらず、単体の影響化でTweenの再生をストップさせる
	/// </summary>
	public static void StopOnlyBullet(int _id)
	{
		if((_instance.G_BulletObjList == null) || (_id < 0) || (_id >= _instance.G_BulletObjList.Count)) return;
		
		_instance.G_BulletObjList[_id].StopBulletOnly();
	}
	/// <summary>
	/// 消去
	/// </summary>
	public static void Clear()
	{
		// Destroys each bullet's object and empties the list, so every id handed out before
		// becomes invalid.
		if(_instance.G_BulletObjList == null) return;
		//廃止プールで子まで消してたけど親だけでいいんだよ
		for(int i=0;i<_instance.G_BulletObjList.Count;++i)
		{
			if(_instance.G_BulletObjList[i].BulletObject != null)
			{
                Destroy(_instance.G_BulletObjList[i].BulletObject);
			}
		}

		if(_instance.G_BulletObjList != null)
        {
            _instance.G_BulletObjList.Clear();
        }
	}

	/// <summary>
	/// 消去
	/// </summary>
	public static void TypeClear(BULLETTYPE _type)
	{
		// Destroys the matching objects, then removes them from the list. Later bullets move down:
		// with [A of type X, B of type Y], TypeClear(X) changes B's id from 1 to 0.
		if(_instance.G_BulletObjList == null)	return;
		
		for(int i=0;i<_instance.G_BulletObjList.Count;++i)
		{
			if(_instance.G_BulletObjList[i].BulletType == _type)
			{
				Destroy(_instance.G_BulletObjList[i].BulletObject);
			}
		}
		_instance.G_BulletObjList.RemoveAll(x => x.BulletType == _type);
	}
	/// <summary>
	/// 再生が終わった子供のみ消去
	/// </summary>
	public static void Recycle(bool _isRemoveChild = false)
	{
		if(_instance.G_BulletObjList == null) return;

		// Recycles only bullets that still have an object, are in READY state and are marked in
		// use. _isRemoveChild is passed on to RecycleBullet.
		_instance.G_BulletObjList.ForEach(delegate(Bullet bullet) {
			if((bullet.BulletObject != null)
			   && bullet.AnmStatus == Bullet.BULLETANM.READY
			   && bullet.IsUsing)
			{
				bullet.RecycleBullet(_isRemoveChild);
			}
		} );
	}
	
	// ----------------------------------------------
	// バレット使用関連
	// ----------------------------------------------
	/// <summary>
	/// 空いてるバレットを検索　返り値int 空いてなければ-1 見つかればid
	/// </summary>
	public static int SerchFreeBullet(BULLETTYPE _type, int _linkid = -1)
	{
		// Returns the first READY, unused bullet of _type, marks it used and stores _linkid on it.
		// For example, with [PENTAGON in use, PENTAGON free], a search for PENTAGON returns 1. It
		// returns -1 when none is free and creates nothing.
		if(_instance.G_BulletObjList == null) return -1;

		for(int i = 0; i < _instance.G_BulletObjList.Count; ++i)
		{
			if((_instance.G_BulletObjList[i].AnmStatus == Bullet.BULLETANM.READY)
			   &&(_instance.G_BulletObjList[i].BulletType == _type))
			{
				if(_instance.G_BulletObjList[i].IsUsing == false)
				{
					_instance.G_BulletObjList[i].IsUsing = true;
					_instance.G_BulletObjList[i].LinkSlotID = _linkid;
					return i;
				}
			}
		}
		return -1;
	}
	/// <summary>
	/// 使用判定　場合によってはTRUE,FALSEを返ししてくれ
	/// </summary>
	public static bool ChkActiveBullet(int id)
	{
		if((id < 0) || (_instance.G_BulletObjList == null)) return false;
		if(id >= _instance.G_BulletObjList.Count) return false;
		
		return _instance.G_BulletObjList[id].IsActive;
	}
	/// <summary>
	/// 使用判定　場合によってはTRUE,FALSEを返ししてくれ
	/// </summary>
	public static bool ChkAnmEnd(int id)
	{
		// An unknown id reports true, the same as a finished animation.
		if((_instance.G_BulletObjList == null) || (id < 0) || (id >= _instance.G_BulletObjList.Count)) return true;
		if(_instance.G_BulletObjList[id].AnmStatus == Bullet.BULLETANM.READY) return true;
		
		return false;
	}
	/// <summary>
	/// 弾の情報 by bullet id: Now is where the bullet is now, as GetBulletPos gives it.
	/// </summary>
	public struct BulletPosInfo
	{
		public Vector3 Now;
	}

	/// <summary>
	/// Indexer view over GetBulletPos. bulletInfo[id].Now builds a new struct on each read, so it
	/// is a snapshot, and the 2D position is widened to Vector3 with z 0.
	/// </summary>
	public class BulletInfoTable
	{
		public BulletPosInfo this[int _id]
		{
			get { return new BulletPosInfo { Now = GetBulletPos(_id) }; }
		}
	}

	public static readonly BulletInfoTable bulletInfo = new BulletInfoTable();

	/// <summary>
	/// 位置取得
	/// </summary>
	public static Vector2 GetBulletPos(int _id)
	{
		Vector2 pos = new Vector2(0.0f, 0.0f);

		// An unknown id gives (0,0), which looks the same as a bullet at the origin.
		if((_instance.G_BulletObjList == null) || (_id < 0) || (_id >= _instance.G_BulletObjList.Count)) return pos;

		if(_id < _instance.G_BulletObjList.Count)
		{
			pos = _instance.G_BulletObjList[_id].GetPosVector();
		}
		return pos;
	}
	/// <summary>
	/// 位置設定
	/// </summary>
	public static void SetBulletPos(int _id, Vector2 _setpos)
	{
		if((_instance.G_BulletObjList == null) || (_id < 0) || (_id >= _instance.G_BulletObjList.Count)) return;

		if(_id < _instance.G_BulletObjList.Count)
		{
			// Only x and y change; z keeps the bullet's current local value.
			_instance.G_BulletObjList[_id].SetPosVector(new Vector3(_setpos.x, _setpos.y, _instance.G_BulletObjList[_id].BulletTrans.localPosition.z));
		}
	}
	/// <summary>
	/// 位置設定
	/// </summary>
	public static void AddBulletPos(int _id, Vector2 _addpos)
	{
		// Moves a bullet relative to its position: a bullet at (10,5) with _addpos (2,-1) goes to
		// (12,4). For a bad id, GetBulletPos returns (0,0) and SetBulletPos then ignores the id.
		SetBulletPos(_id, GetBulletPos(_id) + _addpos);
	}
	/// <summary>
	/// 角度取得
	/// </summary>
	public static float GetBulletRot(int _id)
	{
		float angle = 0.0f;

		if((_instance.G_BulletObjList == null) || (_id < 0) || (_id >= _instance.G_BulletObjList.Count)) return angle;

		if(_id < _instance.G_BulletObjList.Count)
		{
			// Local z Euler angle in degrees, which Unity reports in the range 0 to 360.
			angle = _instance.G_BulletObjList[_id].BulletTrans.localEulerAngles.z;
		}
		return angle;
	}
	/// <summary>
	/// 角度設定
	/// </summary>
    public static void SetBulletRot(int _id, float _angle, Bullet.DIRTYPE _dirtype = Bullet.DIRTYPE.NONE, float _rotY = 0.0f)
	{
		if((_instance.G_BulletObjList == null) || (_id < 0) || (_id >= _instance.G_BulletObjList.Count)) return;
		
		if(_id < _instance.G_BulletObjList.Count)
		{
			_instance.G_BulletObjList[_id].SetRotAngle(_angle, _dirtype, _rotY);
		}
	}
	/// <summary>
	/// 角度設定
	/// </summary>
	public static void SetBulletScale(int _id, Vector2 _scale)
	{
		if((_instance.G_BulletObjList == null) || (_id < 0) || (_id >= _instance.G_BulletObjList.Count)) return;
		
		if(_id < _instance.G_BulletObjList.Count)
		{
			_instance.G_BulletObjList[_id].SetScale(_scale);
		}
	}
	/// <summary>
	/// 深度設定
	/// </summary>
	public static void SetBulletDepth(int _id, int _sprite_id, int _depth)
	{
		if((_instance.G_BulletObjList == null) || (_id < 0) || (_id >= _instance.G_BulletObjList.Count)) return;
		
		if(_id < _instance.G_BulletObjList.Count)
		{
			_instance.G_BulletObjList[_id].SetDepth(_depth, _sprite_id);
		}
	}
	/// <summary>
	/// スプライト設定
	/// </summary>
	public static void SetBulletSprite(int _id, int _sprite_id, string _name, UIAtlas _atlas = null)
	{
		if((_instance.G_BulletObjList == null) || (_id < 0) || (_id >= _instance.G_BulletObjList.Count)) return;
		
		if(_id < _instance.G_BulletObjList.Count)
		{
			_instance.G_BulletObjList[_id].SetupBullet(_sprite_id, _atlas, _name);
		}
	}
	/// <summary>
	/// カラー設定
	/// </summary>
	public static void SetBulletColor(int _id, float _rr, float _gg, float _bb, float _aa = 1.0f)
	{
		if((_instance.G_BulletObjList == null) || (_id < 0) || (_id >= _instance.G_BulletObjList.Count)) return;
		
		if(_id < _instance.G_BulletObjList.Count)
		{
			_instance.G_BulletObjList[_id].SetColor(_rr, _gg, _bb, _aa);
		}
	}
	/// <summary>
	/// アルファ値設定
	/// </summary>
	public static void SetBulletAlpha(int _id, float _aa)
	{
		if((_instance.G_BulletObjList == null) || (_id < 0) || (_id >= _instance.G_BulletObjList.Count)) return;
		
		if(_id < _instance.G_BulletObjList.Count)
		{
			_instance.G_BulletObjList[_id].SetAlpha(_aa);
		}
	}
	/// <summary>
	/// ゲームオブジェ
	/// </summary>
	public static GameObject GetBulletObj(int _id)
	{
		if((_instance.G_BulletObjList == null) || (_id < 0) || (_id >= _instance.G_BulletObjList.Count)) return null;
		
		if(_id < _instance.G_BulletObjList.Count)
		{
			return _instance.G_BulletObjList[_id].BulletObject;
		}
		return null;
	}
	/// <summary>
	/// レイヤーパネルのデプス調整
	/// </summary>
	public void SetBulletPanelDepthUpDown(bool _b)
	{
		// Moves the whole panel's render-queue start, affecting every bullet under it. This is an
		// instance method, so call it through Instance.
		if(_b)
		{
			G_LayerPanel.startingRenderQueue = BOSSKO_DEPTH;
		}
		else
		{
			G_LayerPanel.startingRenderQueue = DEFULT_DEPTH;
		}
	}
	/// <summary>
	/// 女ボス倒しのエフェクトに表示可能（MASK）にしておきたくないレイヤーを子に
	/// </summary>
	public void SetBossKoBulletParent(int _slot_id, bool _f)
	{
		// Toggles every bullet whose LinkSlotID differs from _slot_id and leaves bullets linked to
		// it as they are. Bullets found with the default link of -1 are toggled unless _slot_id is
		// -1.
		if(_instance.G_BulletObjList == null)	return;
		
		for(int i = 0; i < _instance.G_BulletObjList.Count; ++i)
		{
			if(i < _instance.G_BulletObjList.Count)
			{
				if(_instance.G_BulletObjList[i].LinkSlotID != _slot_id)
				{
					if(_f)
					{
						_instance.G_BulletObjList[i].SetKODispOnOff(true);
					}
					else
					{
						_instance.G_BulletObjList[i].SetKODispOnOff(false);
					}
				}
			}
		}
	}
	/// <summary>
	/// BulletManagerで作ったものでなく、webのデータ読み込みなどで生成されたもののリストに加入させる
	/// </summary>
	public void SetBulletActive(int _id)
	{
		if((_instance.G_BulletObjList == null) || (_id < 0) || (_id >= _instance.G_BulletObjList.Count)) return;
		
		if(_id < _instance.G_BulletObjList.Count)
		{
			_instance.G_BulletObjList[_id].ManualActive();
		}
	}

	/// <summary>
	/// バレットの平行軸オブジェクトを取得。主にOTテクニック用
	/// </summary>
	public static UISprite[] GetBulletSprits(int _id)
	{
		// Only active sprites are returned, since includeInactive is not passed.
		return _instance.G_BulletObjList[_id].BulletObject.GetComponentsInChildren<UISprite>();
	}
	/// <summary>
	/// バレットの平行軸基準アルファ「へ」替える。OTのアルファじゃないよ。
	/// </summary>
	public void SetBaseBulletAlpha(int _id, float _f, UISprite[] _spr = null)
	{
		if((_instance.G_BulletObjList == null) || (_id < 0) || (_id >= _instance.G_BulletObjList.Count))
		{
			return;
		}
		
		if(_id < _instance.G_BulletObjList.Count)
		{
			// A caller may pass sprites it got from GetBulletSprits to skip the search on repeated
			// calls.
			if(_spr == null)
			{
				_spr = GetBulletSprits(_id);
			}
			for(int i = 0; i < _spr.Length; ++i)
			{
				_spr[i].alpha = _f;
			}
		}
	}
	/// <summary>
	/// アニメステータス取得
	/// </summary>
	public static Bullet.BULLETANM GetAnmStatus(int id)
	{
		// NONE marks an unknown id.
		if((_instance.G_BulletObjList == null) || (id < 0) || (id >= _instance.G_BulletObjList.Count)) return Bullet.BULLETANM.NONE;
		
		return _instance.G_BulletObjList[id].AnmStatus;
	}
	/// <summary>
	/// 当てアニメ停止
	/// </summary>
	public static void SetBulletHitStop(int id, float hitstopLength = 0.12f)
	{
		if((_instance.G_BulletObjList == null) || (id < 0) || (id >= _instance.G_BulletObjList.Count)) return;
		
		_instance.G_BulletObjList[id].SetHitStop(hitstopLength);
	}
	/// <summary>
	/// バレットの移動角度取得用 弓用
	/// </summary>
	public static double GetBulletAnimeAngle(int id)
	{
		// Returns 0 for an unknown id.
		if((_instance.G_BulletObjList == null) || (id < 0) || (id >= _instance.G_BulletObjList.Count)) return 0.0d;
		
		return _instance.G_BulletObjList[id].GetBulletMoveAngle;
	}
	// ----------------------------------------------
	// アニメ関連
	// ----------------------------------------------
	/// <summary>
	/// 移動アニメ再生
	/// </summary>
    public static bool SetAnimeMovePos(int id, Vector2 _Src, Vector2 _Dst, double _speed, Bullet.DIRTYPE _dirtype = Bullet.DIRTYPE.NONE)
    {
		// These animation starters report a bad id by returning false instead of staying silent.
		// They check only the index range.
		if((id >= _instance.G_BulletObjList.Count) || (id < 0)) return false;
		
		_instance.G_BulletObjList[id]._SetAnimeMovePos(_Src, _Dst, _speed, _dirtype);
		
		return true;
	}
	/// <summary>
	/// 移動角度補正数値を利用し回転するアニメ再生
	/// </summary>
    public static bool SetDsAnimeMovePos(int id, Vector2 _Src, Vector2 _Dst, double _speed, Bullet.DIRTYPE _dirtype = Bullet.DIRTYPE.NONE, float _rotY = 0.0f)
	{
		if((id >= _instance.G_BulletObjList.Count) || (id < 0)) return false;
		
        _instance.G_BulletObjList[id]._SetDsAnimeMovePos(_Src, _Dst, _speed, _dirtype, _rotY);
		
		return true;
	}
	/// <summary>
	/// 放物線移動アニメ再生
	/// </summary>
    public static bool SetAnimeParabola(int id, Vector2 _Src, Vector2 _Dst, float _Height, float _speed, bool _autoF=false)
	{
		// Returns false when id is outside the list. Otherwise it starts the parabola on
		// that bullet.
		if((id >= _instance.G_BulletObjList.Count) || (id < 0)) return false;
		
		_instance.G_BulletObjList[id]._SetAnimeParabola(_Src, _Dst, _Height, _speed, _autoF);
		
		return true;
	}
	/// <summary>
	/// バレットが直接参照先へとさまようため必要なゲームオブジェクト
	/// </summary>
	public static bool SetComboGameObject(int _id, GameObject _obj)
	{
		// Returns true after handing the object to the bullet, and false for an out-of-range id.
		if((_id >= _instance.G_BulletObjList.Count) || (_id < 0)) return false;
		if(_id < _instance.G_BulletObjList.Count)
		{
			_instance.G_BulletObjList[_id].SetComboGameObject(_obj);
		}
		return true;
	}

	
	/// <summary>
	/// 連想射撃アニメ再生
	/// </summary>
	public static bool SetAnimeHorming(int _bulletid, Vector2 _targetpos, float _shotang)
	{
		// Starts homing toward _targetpos at launch angle _shotang. SetHormingPos changes the
		// target on the same id, and SetHormingLost calls the bullet's exit method.
		if((_bulletid >= _instance.G_BulletObjList.Count) || (_bulletid < 0)) return false;
		
		_instance.G_BulletObjList[_bulletid]._SetAnimeHoming(_targetpos, _shotang);
		
		return true;
	}

	/// <summary>
	/// 連射用GoKii
	/// </summary>
	public static bool SetHormingPos(int _bulletid, Vector2 _targetpos)
	{
		// Passes a new target to a bullet that is already homing.
		if((_bulletid >= _instance.G_BulletObjList.Count) || (_bulletid < 0)) return false;
		_instance.G_BulletObjList[_bulletid]._ResetAnimeHoming(_targetpos);
		return true;
	}
	
	/// <summary>
	/// 連射用目標消滅GoKi
	/// </summary>
	public static bool SetHormingLost(int _bulletid)
	{
		if((_bulletid >= _instance.G_BulletObjList.Count) || (_bulletid < 0)) return false;
		_instance.G_BulletObjList[_bulletid]._ExitiAnimeHoming();
		
		return true;
	}
	
	/// <summary>
	/// 貫通ながらの連想射撃アニメ再生
	/// </summary>
	public static bool SetAnimePierceHorming(int _bulletid, Vector2 _targetpos, float _shotang)
	{
		// Same start, retarget and exit pattern as the homing calls above, using the bullet's
		// pierce variants.
		if((_bulletid >= _instance.G_BulletObjList.Count) || (_bulletid < 0)) return false;
		
		_instance.G_BulletObjList[_bulletid]._SetAnimePireceHoming(_targetpos, _shotang);
		
		return true;
	}
	
	/// <summary>
	/// 連射用GoKii
	/// </summary>
	public static bool SetPierceHormingPos(int _bulletid, Vector2 _targetpos)
	{
		if((_bulletid >= _instance.G_BulletObjList.Count) || (_bulletid < 0)) return false;
		_instance.G_BulletObjList[_bulletid]._ResetAnimePireceHoming(_targetpos);
		return true;
	}
	
	/// <summary>
	/// 連射用目標消滅GoKi
	/// </summary>
	public static bool SetPierceHormingLost(int _bulletid)
	{
		if((_bulletid >= _instance.G_BulletObjList.Count) || (_bulletid < 0)) return false;
		_instance.G_BulletObjList[_bulletid]._ExitiAnimePireceHoming();
		
		return true;
	}
}
