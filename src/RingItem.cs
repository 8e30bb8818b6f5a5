/*
 * Drives a single pickup item in the battle ring: each item registers itself once with
 * RingItemManager and afterwards shows one of ten item types through a texture, a ground shadow, a
 * hit radius and a size-tiered glow effect. Callers bring an item on screen in one of three ways:
 * MoveIn launches a BoundParabolicMovement arc, Drop runs a fade-and-fall coroutine, and SetItem
 * places it at once. IsPlaying and CheckMovement mark an animation in progress, and FixedUpdate
 * finishes the arc case by polling Movement. PlayCatchedAnime shrinks and hides the item.
 * LoadState and SaveState write and restore position, active flag and type in a fixed order.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class RingItem : MonoBehaviour, ISerializableState
{
    private const float   LEFT_START_POS = -1000f;
    private const float   RIGHT_START_POS = 1000f;

    // 参照元
    bool HasEntry = false;

    // 移動チェック
    private bool CheckMovement = false;

    private bool Initialized = false;

    private Vector3 G_MoveSrc;
    private Vector3 G_MoveDst;

    [SerializeField]
    private UIPanel           G_BasePanel = null;
    [SerializeField]
    private Transform         MyTransform = null;
    [SerializeField]
    private GameObject        MyGameObject = null;

    // 移動制御
    [SerializeField]
    private BoundParabolicMovement  Movement = null;

    // アイテムテクスチャ
    [SerializeField]
    private UITexture               ItemTexture = null;
    // アイテムTrans
    [SerializeField]
    private Transform               ItemTrans = null;

    // 影
    [SerializeField]                                        // 地面の影スプライト
    private Transform               ShadowTrans = null;
    [SerializeField]                                        // 地面の影スプライト
    private UISprite                ShadowSprite = null;
    /// <summary>
    /// Filled in Awake together with RadiusDictionary; both hold the same ten types, so SetItemType
    /// throws KeyNotFoundException for any other type.
    /// </summary>
    private Dictionary<NIKU_ENUMS.ITEM_TYPE, string>        SpriteShadowDictionary = null;

    // アイテムエフェクト
    [SerializeField]                                        // アイテムエフェクトオブジェクト（Small）
    private GameObject              ItemEffectS = null;
    [SerializeField]                                        // アイテムエフェクトオブジェクト（Large）
    private GameObject              ItemEffectL = null;
    [SerializeField]                                        // アイテムエフェクトオブジェクト（SuperLarge）
    private GameObject              ItemEffectXL = null;

    // オブジェクトアクティブフラグ
    public bool                     IsActive { get; private set; }
    // オブジェクトID
    public int                      ID { get; private set; }
    // オブジェクトタイプ
    public NIKU_ENUMS.ITEM_TYPE     ItemType { get; private set; }
    // 当たり判定半径
    public float                    HitRadius { get; private set; }
    private Dictionary<NIKU_ENUMS.ITEM_TYPE, float>   RadiusDictionary = null;

    /// <summary>
    /// Parking position used while an item is hidden or before it is placed; FinishedFadeOut,
    /// MoveIn and CoDrop all move the transform here.
    /// </summary>
    private Vector3 DEF_POS = new Vector3(0, 1500, 0);


    public Vector3 Position {
        get { return this.MyTransform.localPosition; }
    }
    /// <summary>
    /// Reads and writes the draw depth of the item texture only; the shadow and effect depths are
    /// left alone.
    /// </summary>
    public int Depth {
        get {
            return ItemTexture.depth;
        }
        set {
            ItemTexture.depth = value;
        }
    }

    // アイテムプレイ中フラグ
    public bool IsPlaying { get; private set; }
    // ドロップフラグ
    public bool IsDrop { get; private set; }
    
    // 移動チェック
    public bool IsMovement {
        get { return CheckMovement; }
    }

    // サイズ
    private Dictionary<NIKU_ENUMS.ITEM_TYPE, Vector3>   ITEM_SCALES = new Dictionary<NIKU_ENUMS.ITEM_TYPE, Vector3> {
        { NIKU_ENUMS.ITEM_TYPE.GYUDON,          new Vector3(0.8f, 0.8f, 1f) },
        { NIKU_ENUMS.ITEM_TYPE.GYUDON_OOMORI,   new Vector3(0.9f, 0.9f, 1f) },
        { NIKU_ENUMS.ITEM_TYPE.GYUDON_TOKUMORI, new Vector3(1f,   1f,   1f) },
        { NIKU_ENUMS.ITEM_TYPE.POWER_UP,        new Vector3(0.9f, 0.9f, 1f) },
        { NIKU_ENUMS.ITEM_TYPE.POWER_UP_L,      new Vector3(0.9f, 0.9f, 1f) },
        { NIKU_ENUMS.ITEM_TYPE.SPEED_UP,        new Vector3(0.9f, 0.9f, 1f) },
        { NIKU_ENUMS.ITEM_TYPE.SPEED_UP_L,      new Vector3(0.9f, 0.9f, 1f) },
        { NIKU_ENUMS.ITEM_TYPE.NINNIKU_S,       new Vector3(0.9f, 0.9f, 1f) },
        { NIKU_ENUMS.ITEM_TYPE.NINNIKU_M,       new Vector3(0.9f, 0.9f, 1f) },
        { NIKU_ENUMS.ITEM_TYPE.NINNIKU_L,       new Vector3(0.9f, 0.9f, 1f) },
    };
    /// <summary>
    /// Local offsets for the shadow transform, one per type; larger servings get a lower shadow
    /// (-30, -35, -45 for the three GYUDON sizes).
    /// </summary>
    private Dictionary<NIKU_ENUMS.ITEM_TYPE, Vector3>   SHADOW_OFFSET = new Dictionary<NIKU_ENUMS.ITEM_TYPE, Vector3> {
        { NIKU_ENUMS.ITEM_TYPE.GYUDON,          new Vector3(0, -30, 1) },
        { NIKU_ENUMS.ITEM_TYPE.GYUDON_OOMORI,   new Vector3(0, -35, 1) },
        { NIKU_ENUMS.ITEM_TYPE.GYUDON_TOKUMORI, new Vector3(0, -45, 1) },
        { NIKU_ENUMS.ITEM_TYPE.POWER_UP,        new Vector3(0, -40, 1) },
        { NIKU_ENUMS.ITEM_TYPE.POWER_UP_L,      new Vector3(0, -40, 1) },
        { NIKU_ENUMS.ITEM_TYPE.SPEED_UP,        new Vector3(0, -40, 1) },
        { NIKU_ENUMS.ITEM_TYPE.SPEED_UP_L,      new Vector3(0, -40, 1) },
        { NIKU_ENUMS.ITEM_TYPE.NINNIKU_S,       new Vector3(0, -35, 1) },
        { NIKU_ENUMS.ITEM_TYPE.NINNIKU_M,       new Vector3(0, -35, 1) },
        { NIKU_ENUMS.ITEM_TYPE.NINNIKU_L,       new Vector3(0, -35, 1) },
    };


    // フラグ管理
    private void Awake()
    {
        // Manager参照元
        HasEntry = false;

        // シャドー
        SpriteShadowDictionary = new Dictionary<NIKU_ENUMS.ITEM_TYPE, string>();

        // 当たり判定
        RadiusDictionary = new Dictionary<NIKU_ENUMS.ITEM_TYPE, float>();

        // 地面の影
        SpriteShadowDictionary.Add(NIKU_ENUMS.ITEM_TYPE.GYUDON,             "img_capusleShadow");
        SpriteShadowDictionary.Add(NIKU_ENUMS.ITEM_TYPE.GYUDON_OOMORI,      "img_capusleShadow");
        SpriteShadowDictionary.Add(NIKU_ENUMS.ITEM_TYPE.GYUDON_TOKUMORI,    "img_capusleShadow");
        SpriteShadowDictionary.Add(NIKU_ENUMS.ITEM_TYPE.NINNIKU_S,          "img_capusleShadow");
        SpriteShadowDictionary.Add(NIKU_ENUMS.ITEM_TYPE.NINNIKU_M,          "img_capusleShadow");
        SpriteShadowDictionary.Add(NIKU_ENUMS.ITEM_TYPE.NINNIKU_L,          "img_capusleShadow");
        SpriteShadowDictionary.Add(NIKU_ENUMS.ITEM_TYPE.POWER_UP,           "img_capusleShadow");
        SpriteShadowDictionary.Add(NIKU_ENUMS.ITEM_TYPE.POWER_UP_L,         "img_capusleShadow");
        SpriteShadowDictionary.Add(NIKU_ENUMS.ITEM_TYPE.SPEED_UP,           "img_capusleShadow");
        SpriteShadowDictionary.Add(NIKU_ENUMS.ITEM_TYPE.SPEED_UP_L,         "img_capusleShadow");

        // 当たり判定
        RadiusDictionary.Add(NIKU_ENUMS.ITEM_TYPE.GYUDON,                   50);
        RadiusDictionary.Add(NIKU_ENUMS.ITEM_TYPE.GYUDON_OOMORI,            50);
        RadiusDictionary.Add(NIKU_ENUMS.ITEM_TYPE.GYUDON_TOKUMORI,          50);
        RadiusDictionary.Add(NIKU_ENUMS.ITEM_TYPE.NINNIKU_S,                50);
        RadiusDictionary.Add(NIKU_ENUMS.ITEM_TYPE.NINNIKU_M,                50);
        RadiusDictionary.Add(NIKU_ENUMS.ITEM_TYPE.NINNIKU_L,                50);
        RadiusDictionary.Add(NIKU_ENUMS.ITEM_TYPE.POWER_UP,                 50);
        RadiusDictionary.Add(NIKU_ENUMS.ITEM_TYPE.POWER_UP_L,               50);
        RadiusDictionary.Add(NIKU_ENUMS.ITEM_TYPE.SPEED_UP,                 50);
        RadiusDictionary.Add(NIKU_ENUMS.ITEM_TYPE.SPEED_UP_L,               50);
    }
    /// <summary>
    /// Initialize always returns true, so the error log below is never reached as the code stands.
    /// </summary>
    private void Start()
    {
        if (!Initialize()) {
            Debug.LogError("アイテム取得エラー：" + GetType().FullName + " オブジェクト名：" + gameObject.name);
        }
    }


	/// <summary>
	/// Registration is done lazily on the first physics tick rather than in Awake; the result of
	/// RingItemManager.Entry is cast to int and stored as ID.
	/// </summary>
	void FixedUpdate () {
        // 参照リストに登録されていない場合
        if (!HasEntry) {
            // アイテム作成
            SetItemType(NIKU_ENUMS.ITEM_TYPE.GYUDON);
            // リストに登録し、IDを保存する
            ID = (int)RingItemManager.Entry(this);

            // Setting the flag before Clear makes sure registration happens once per component
            // lifetime.
            HasEntry = true;

            // クリア
            Clear(true);
        }

        // Only the MoveIn path relies on this poll: once BoundParabolicMovement reports it has
        // stopped, the item counts as landed, so the play flag drops and the shadow and effect are
        // shown.
        if (CheckMovement) {
            if (!Movement.NowPlaying) {
                IsPlaying = false;
                CheckMovement = false;
                ShadowOn();
                SetItemEffect(true);
            }
        }
    }


    // 初期化
    private bool Initialize()
    {
        // シャドー
        ShadowSprite.enabled = false;

        // エフェクト
        SetItemEffect(false);
        
        // フラグ初期化
        IsDrop = false;

        return true;
    }


    // 終了処理演出
    IEnumerator FinishedFadeOut()
    {
        // Fades alpha from 1 to 0 and shrinks ItemTrans from one to zero together over a duration
        // argument of .1, both linear.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
            // テクスチャ透過
            ItemTexture.alpha = NORVIRIX.Fade.Lerp(1f, 0f, _t, NORVIRIX.Easing.Linear);
            // スケール
            ItemTrans.localScale = NORVIRIX.Fade.Lerp(Vector3.one, Vector3.zero, _t, NORVIRIX.Easing.Linear);
        }, .1f));

        // The flags are cleared only after the fade, so PlayCatchedAnime and the three placement
        // methods keep ignoring the item until it is fully gone.
        IsPlaying = false;
        IsActive = false;

        // 非表示
        MyTransform.localPosition = DEF_POS;
        // Parking at DEF_POS and then deactivating leaves the object ready for MoveIn, Drop or
        // SetItem, which all reactivate it.
        MyGameObject.SetActive(false);
    }


    // アイテムタイプ設定
    public void SetItemType(NIKU_ENUMS.ITEM_TYPE _type)
    {
        // アイテムテクスチャ設定
        ItemTexture.SetBattleItemIconTextures(_type);

        // 地面シャドー
        ShadowSprite.spriteName = SpriteShadowDictionary[_type];
        // Resizes the shadow sprite to the pixel size of the named sprite; the scale set below is
        // applied on top of it.
        ShadowSprite.MakePixelPerfect();

        // アイテムサイズ
        ShadowTrans.localScale    = ITEM_SCALES[_type];
        ShadowTrans.localPosition = SHADOW_OFFSET[_type];

        // 当たり判定サイズ
        HitRadius = RadiusDictionary[_type];

        // ItemType has to be set before any SetItemEffect(true) call, because the effect tier is
        // chosen from this property.
        this.ItemType = _type;
    }


    // クリア
    public void Clear(bool _initF = false)
    {
        // Resets the state flags and stops any running arc; it does not stop coroutines, so a
        // running fade or drop keeps going.
        IsActive = false;
        IsPlaying = false;
        CheckMovement = false;

        // リセット
        if (Movement != null) {
            Movement.Stop();
        }

        // Registration in FixedUpdate passes true, so the object stays active; a plain Clear()
        // also hides it.
        if(!_initF) {
            MyGameObject.SetActive(false);
        }
    }


    // 捕獲演出
    public void PlayCatchedAnime()
    {
        // The guard makes repeated catches harmless: a second call during the fade, or during a
        // move, does nothing.
        if (!IsPlaying) {
            IsPlaying = true;

            // エフェクト非表示
            SetItemEffect(false);

            // 地面の影
            ShadowSprite.enabled = false;

            StartCoroutine(FinishedFadeOut());
        }
    }


    // 移動演出
    public void MoveIn(NIKU_ENUMS.ITEM_TYPE _type, Vector3 _frompos, Vector3 _topos, Vector3 _fromscl, Vector3 _fromangle, float _speed, float _val, float _scale, float _angle, bool _debugFlag = false)
    {
        if (!IsPlaying) {
            // Types whose enum value is 10 or more are refused here, as they are in Drop and
            // SetItem, before any lookup in the per-type dictionaries.
            if (Movement == null || (int)_type >= 10) {
                return;
            }

            // 初期化
            MyGameObject.SetActive(true);
            // Alpha and scale are restored because a previous catch fade may have left them at 0
            // and zero.
            ItemTexture.alpha = 1f;
            ItemTrans.localScale = Vector3.one;

            //World座標とPC表示位置のズレを調整
            MyTransform.localPosition = DEF_POS;
            SetItemType(_type);
            // All motion parameters are passed straight to BoundParabolicMovement; from here on
            // the arc moves the item, and FixedUpdate ends the move when it finishes.
            Movement.Launch(_frompos, _topos, _fromscl, _fromangle, _speed, _val, _scale, _angle);

            // エフェクト非表示
            SetItemEffect(false);

            // 地面の影
            ShadowOff();

            IsActive = true;
            IsPlaying = true;
            // With CheckMovement set, FixedUpdate turns the shadow and effect back on once
            // Movement stops.
            CheckMovement = true;

            // A debug launch leaves out the drop entry in the battle log; the other placement
            // paths always log.
            if (!_debugFlag) {
                SeqBattle.Instance.SetBattleLog_ItemDrop((int)_type);
            }
        }
    }


    // ドロップ演出
    public void Drop(NIKU_ENUMS.ITEM_TYPE _type, Vector3 _pos, float _val)
    {
        if (!IsPlaying) {
            if (Movement == null || (int)_type >= 10) {
                return;
            }

            MyGameObject.SetActive(true);

            // The actual setup and animation run in CoDrop over several frames; this method only
            // checks the request and activates the object.
            StartCoroutine(CoDrop(_type, _pos, _val));
        }
    }

    // ドロップ演出
    IEnumerator CoDrop(NIKU_ENUMS.ITEM_TYPE _type, Vector3 _pos, float _val)
    {
        // 初期化
        ItemTexture.alpha = 0f;
        // Alpha starts at 0 so the item can fade in; scale is reset in case a catch fade shrank
        // it.
        ItemTrans.localScale = Vector3.one;

        // 座標調整
        MyTransform.localPosition = DEF_POS;
        SetItemType(_type);

        // エフェクト非表示
        SetItemEffect(false);

        // 地面の影
        ShadowOff();

        // フラグ設定
        IsPlaying = true;
        // This marks the drop as in progress; CoDrop clears it again after its fall.
        CheckMovement = true;
        IsActive = true;

        // ログ送信
        SeqBattle.Instance.SetBattleLog_ItemDrop((int)_type);

        // The fall starts _val units straight above the target; for example _pos (100, 0, 0) and
        // _val 200 give a start of (100, 200, 0) and an end of (100, 0, 0).
        Vector3 fromPos = _pos + (_val * Vector3.up);
        Vector3 toPos   = _pos;

        // This first step fades alpha from 0 to 1 over .2 while the transform is still at DEF_POS;
        // position is only changed in the next step.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
            // 透過の変更
            float fAlpha = NORVIRIX.Fade.Lerp(0f, 1f, _t, NORVIRIX.Easing.Linear);
            ItemTexture.alpha = fAlpha;
        }, .2f));

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
            // QuadIn easing starts the fall slowly and speeds it up toward the landing point.
            Vector3 vecPos = NORVIRIX.Fade.Lerp(fromPos, toPos, _t, NORVIRIX.Easing.QuadIn);
            MyTransform.localPosition = vecPos;
        }, .3f));

        // フラグ終了
        IsPlaying = false;
        // Once the fall finishes, the landed state is set by this coroutine itself, in the same
        // way FixedUpdate does after an arc.
        CheckMovement = false;

        // 地面の影
        ShadowOn();

        // エフェクト表示
        SetItemEffect(true);
    }


    // アイテムセット
    public void SetItem(NIKU_ENUMS.ITEM_TYPE _type, Vector3 _pos)
    {
        // Unlike MoveIn and Drop, this does not check IsPlaying, so it can interrupt a running
        // move or fade and place the item at once.
        if ((int)_type >= 10) {
            return;
        }

        // アクティブ状態にしてスケールを元に戻す
        MyGameObject.SetActive(true);
        ItemTexture.alpha = 1f;
        ItemTrans.localScale = Vector3.one;

        // 座標調整
        MyTransform.localPosition = _pos;
        SetItemType(_type);

        // フラグ設定
        IsActive = true;
        IsPlaying = false;
        CheckMovement = false;

        // 地面の影
        ShadowOn();

        // エフェクト表示
        SetItemEffect(true);

        // The placement is recorded in the battle log as an item drop, just as in MoveIn and
        // CoDrop.
        SeqBattle.Instance.SetBattleLog_ItemDrop((int)_type);
    }


    // 基点設定
    public void SetPriority(int _depth)
    {
        // Both values move by the same offset; for example _depth 5 gives render queue 3105 and
        // panel depth 105.
        G_BasePanel.startingRenderQueue = 3100 + _depth;
        G_BasePanel.depth = 100 + _depth;
    }


    // 地面の影ON
    public void ShadowOn()
    {
        ShadowSprite.enabled = true;
    }


    // 地面の影OFF
    public void ShadowOff()
    {
        ShadowSprite.enabled = false;
    }


    // アイテムエフェクトのON,OFF
    public void SetItemEffect(bool _mode)
    {
        // Exactly one of the three effect objects is active at a time; a type outside the listed
        // cases leaves them as they were.
        if(_mode) {
            switch(this.ItemType) {
            // 小
            case NIKU_ENUMS.ITEM_TYPE.GYUDON:
            case NIKU_ENUMS.ITEM_TYPE.GYUDON_OOMORI:
            case NIKU_ENUMS.ITEM_TYPE.POWER_UP:
            case NIKU_ENUMS.ITEM_TYPE.SPEED_UP:
            case NIKU_ENUMS.ITEM_TYPE.NINNIKU_S:
                ItemEffectXL.SetActive(false);
                ItemEffectL.SetActive(false);
                ItemEffectS.SetActive(true);
                break;
            // 中
            case NIKU_ENUMS.ITEM_TYPE.POWER_UP_L:
            case NIKU_ENUMS.ITEM_TYPE.SPEED_UP_L:
            case NIKU_ENUMS.ITEM_TYPE.NINNIKU_M:
                ItemEffectXL.SetActive(false);
                ItemEffectL.SetActive(true);
                ItemEffectS.SetActive(false);
                break;

            // 特,大
            case NIKU_ENUMS.ITEM_TYPE.GYUDON_TOKUMORI:
            case NIKU_ENUMS.ITEM_TYPE.NINNIKU_L:
                ItemEffectXL.SetActive(true);
                ItemEffectL.SetActive(false);
                ItemEffectS.SetActive(false);
                break;
            }
        }
        else {
            ItemEffectXL.SetActive(false);
            ItemEffectL.SetActive(false);
            ItemEffectS.SetActive(false);
        }
    }
   
    #region ISerializableState implementation

    /// <summary>
    /// The reads must follow the order that SaveState writes: position, active flag, type. Each
    /// read also gets the current live value and a callback that reports a desynchronization to
    /// BattleLogger without stopping the load.
    /// </summary>
    public void LoadState(ByteStream readOnlyData)
    {
        var pos                 = DEF_POS;            readOnlyData.Read(ref pos, MyGameObject.transform.localPosition, (assertFailLog) => BattleLogger.LogException(string.Format("Desynchronized RingItem.localPosition: {0}", assertFailLog), false));
        var isActive            = IsActive;           readOnlyData.Read(ref isActive, MyGameObject.activeSelf, (assertFailLog) => BattleLogger.LogException(string.Format("Desynchronized RingItem.activeSelf: {0}", assertFailLog), false));
        var itemType            = 0;                  readOnlyData.Read(ref itemType, (int)ItemType, (assertFailLog) => BattleLogger.LogException(string.Format("Desynchronized RingItem.ItemType: {0}", assertFailLog), false));

        // Updating IsActive first to reflect the state for the methods below
        IsActive = isActive;
        // Running fade or drop coroutines are stopped so they cannot overwrite the restored alpha,
        // scale or position afterwards.
        StopAllCoroutines();
        IsPlaying = false;
        CheckMovement = false;

        MyGameObject.transform.localPosition = pos;
        // Resets the scale of the root object and of ItemTrans, which the fade-out shrinks.
        MyGameObject.transform.localScale = new Vector3(1, 1, 1);
        // Both the root and ItemTrans go back to unit scale, because a stopped catch fade may have
        // left ItemTrans partly shrunk.
        ItemTrans.localScale = Vector3.one;
        MyGameObject.SetActive(IsActive);
        // The restored int is cast back to the enum and runs through the dictionary lookups, so it
        // has to be one of the ten types.
        SetItemType((NIKU_ENUMS.ITEM_TYPE)itemType);
        // Alpha and the shadow are forced on only for a visible item; hidden items keep their
        // current alpha and shadow state.
        if (IsActive)
        {
            ItemTexture.alpha = 1;
            ShadowOn();
        }
        // The effect follows the restored active flag: the tiered effect is shown for an active
        // item and all three are hidden otherwise.
        SetItemEffect(IsActive);
    }

    public void SaveState(ByteStream writeOnlyData)
    {
        // Stores the same three values, in the same order, that LoadState reads back.
        var pos                 = MyGameObject.transform.localPosition;
        var isActive            = IsActive;
        var itemType            = (int)ItemType;

        writeOnlyData.Write(ref pos);
        writeOnlyData.Write(ref isActive);
        writeOnlyData.Write(ref itemType);
    }

    #endregion // ISerializableState implementation
}
