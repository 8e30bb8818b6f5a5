/*
 * Attaches and manages a rank-scaled bomb marker on a character ball, resets its fields on Awake,
 * resolves its child transforms in Initialize, and runs a per-state routine each fixed step. Awake
 * nulls the cached references and sets the state to CONF_INIT. Initialize then looks up each
 * missing transform by hierarchy path and returns false at the first one it cannot find.
 * FixedUpdate does nothing until the base class's Initialized flag is true; it then dispatches on
 * the state stored by SetConf, followed by the shot-fire stretch, the damage-face and knockback
 * timers, and the rope interval counters. _UpdateChrDisp picks head and body sprites from G_PatID
 * and applies the character size to the character, shadow and effect transforms. SetSuicideBomb
 * parents under G_TransChara, so it should follow a successful Initialize.
 */
using System;
using UnityEngine;

public partial class ChrBall : UIPartsBase
{
    /// <summary>
    /// Builds the bomb object only on the first call, or after ClrBombObject. Every call recomputes
    /// the size from the rank and the character size, then shows the count with the first-display
    /// flag set. It returns false if loading, instantiating or finding the SuicideBomb component
    /// fails.
    /// </summary>
    public bool SetSuicideBomb(int _count, int _rank)
    {
        if (G_SuicideBombObj == null)
        {
            // Resources.Load gives null when nothing is at that path, and the "as GameObject" cast
            // gives null when the asset is of another type, so both cases end here.
            var obj = Resources.Load("GAME/SuicideBomb") as GameObject;
            if (obj == null) return false;

            // LookRotation(Vector3.forward) is the identity rotation. The world position is
            // irrelevant because the local transform is set again after parenting below.
            G_SuicideBombObj = GameObject.Instantiate(obj, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
            if (G_SuicideBombObj == null) return false;

            G_SuicideBombScr = G_SuicideBombObj.GetComponent<SuicideBomb>();
            if (G_SuicideBombScr == null) return false;

            // NGUITools.SetLayer applies the layer to the object and all its children, so the bomb
            // is drawn by whatever renders this ball.
            NGUITools.SetLayer(G_SuicideBombObj, gameObject.layer);
            // Parenting under the character transform makes the bomb follow its movement and
            // inherit its scale. If G_TransChara is still null, the bomb ends up at the scene
            // root.
            G_SuicideBombObj.transform.parent = G_TransChara;
            G_SuicideBombObj.transform.Identify();
            G_SuicideBombObj.transform.localPosition = SuicideBomb.SuicideBombConst.HandOffset;
        }
        // UpdateChrDispの後で行うのでスケールを計算しておく
        var Scale = SuicideBomb.SuicideBombConst.BombScale[Mathf.Clamp(_rank, 1, 4) - 1];
        // The rank is clamped to 1..4 and then shifted to a 0..3 index, so rank 0 uses entry 0 and
        // rank 9 uses entry 3.
        var CharaSize = RingCashManager.GetCharaSize(G_ObjIndex);
        // Dividing by CharaSize cancels the scale that _UpdateChrDisp puts on G_TransChara, so the
        // bomb's on-screen size depends only on the rank. For example, Scale 1.0 and CharaSize
        // 1.12 give 0.56 / 1.12 = 0.5.
        var Scale01 = (Scale * 0.56f) / CharaSize;        // 42px / 75px
        // This evaluates as (CharaSize / Scale) / 0.56, the reciprocal of Scale01. With the same
        // numbers it gives 1.12 / 0.56 = 2.0.
        var Scale02 = (1 / Scale * CharaSize) / 0.56f;    // 42px / 75px

        G_SuicideBombScr.ResizeBomb(Scale01, Scale02);
        // Passing true as the first-display flag tells SetCountDispNum this is the initial count,
        // not a later change.
        SetSuicideBombCount(_count, true);

        return true;
    }

    /// <summary>
    /// Forwards only when the bomb script exists, so calls before a successful SetSuicideBomb or
    /// after ClrBombObject do nothing.
    /// </summary>
    public void SetSuicideBombOnOff(bool _status)
    {
        if (G_SuicideBombScr != null)
        {
            G_SuicideBombScr.SetCountDispONOFF(_status);
        }
    }

    /// <summary>
    /// _firstF defaults to false for ordinary count updates; SetSuicideBomb is the caller here that
    /// passes true.
    /// </summary>
    public void SetSuicideBombCount(int _count, bool _firstF = false)
    {
        if (G_SuicideBombScr != null)
        {
            G_SuicideBombScr.SetCountDispNum(_count, _firstF);
        }
    }

    /// <summary>
    /// Object.Destroy takes effect later in the frame, but both references are cleared at once.
    /// This lets the next SetSuicideBomb build a fresh bomb, and it makes the null-guarded setters
    /// ignore the old one.
    /// </summary>
    public void ClrBombObject()
    {
        if (G_SuicideBombObj != null)
        {
            UnityEngine.Object.Destroy(G_SuicideBombObj);
            G_SuicideBombObj = null;
            G_SuicideBombScr = null;
        }
    }

    /// <summary>
    /// Uses the same null guard as the other bomb setters, so gray-out requests without a bomb are
    /// ignored.
    /// </summary>
    public void ChangeBombNumGrayOut(bool _statusF)
    {
        if (G_SuicideBombScr != null)
        {
            G_SuicideBombScr.SetGrayOutONOFF(_statusF);
        }
    }

    // --------------------------------------------------------------------
    // プロパティ
    // --------------------------------------------------------------------
    public int ObjectID { set { G_ObjIndex = value; } }
    /// <summary>
    /// Indexes RingStatus's character list by G_ObjIndex, which is set through ObjectID. An index
    /// outside that list throws.
    /// </summary>
    public ChrStatus chrStatus
    {
        get { return RingStatus.Instance.ChrList[G_ObjIndex]; }
    }
    public ChrLife chrLife
    {
        get { return chrStatus.chrLife; }
    }
    public ExecuteFA G_FAttackHitEffect { get; set; }
    public bool G_DeadEffectFlg { get; set; }
    public bool G_ChrFloatFlg { get; set; }
    public ParticleSystem G_KKDFireParticle { get; set; }

    /// <summary>
    /// Calls GetComponent on every access and requires G_TransBodyImg to be resolved.
    /// </summary>
    public UIWidget BallWidget { get { return G_TransBodyImg.gameObject.GetComponent<UISprite>() as UIWidget; } }

    /// <summary>
    /// The setter replaces the cached head transform that the rotation-clearing helpers below act
    /// on.
    /// </summary>
    public Transform G_BallHeadTrn
    { get { return G_TransHeadImg; } set { G_TransHeadImg = value; } }

    public Transform G_BallBodyTrn
    { get { return G_TransBodyImg; } set { G_TransBodyImg = value; } }

    public void ClearHeadTrnRot() { G_TransHeadImg.localEulerAngles = Vector3.zero; }
    public void ClearBodyTrnRot() { G_TransBodyImg.localEulerAngles = Vector3.zero; }
    /// <summary>
    /// Zeroes the local rotation of both head and body, like calling the two single clears in turn.
    /// </summary>
    public void ClearAllOverTrnRot()
    {
        G_TransHeadImg.localEulerAngles = Vector3.zero;
        G_TransBodyImg.localEulerAngles = Vector3.zero;
    }

    // --------------------------------------------------------------------
    // Awake
    // --------------------------------------------------------------------
    override protected void Awake()
    {
        // The base Awake runs before any field is reset here.
        base.Awake();

        G_Transform = this.transform;
        // This goes through SetConf, so the CONF_EXDMAGE exit hook would run if the field held
        // that state. Otherwise it just stores CONF_INIT, which FixedUpdate treats as idle.
        SetConf(CONF_STS.CONF_INIT);
        G_ConfStateSave = CONF_STS.CONF_NONE;
        // Initialize only searches for transforms that are null, so clearing them here forces a
        // fresh lookup.
        G_BasePanel = null;
        G_TransChara = null;
        G_TransChrBase = null;
        G_TransHeadImg = null;
        G_TransBodyImg = null;
        G_JumpBody = null;
        G_TransEffect = null;

        G_KnockbackTimer = 0.0f;
        G_ExDmageTimer = 0.0f;
        G_DmgFaceFrame = 0.0f;
        G_DmageRopeInterCnt = 0;

        G_ShotFireFlag = false;

        // GetChrID returns -1 until something assigns a character id.
        G_CharaID = -1;
        G_PatID = NIKU_ENUMS.DISPPAT.WAIT;
        G_DirID = NIKU_ENUMS.DISPDIR.DW;

        LocalMyAtlas = null;
        G_BackFireObject = null;
        G_BackFireRender = null;

        G_FAttackHitEffect = null;
        G_TrailObject = null;
        G_TrailPart = null;
        G_TrailRenderAdjuster = null;

        G_BossBackFireObject = null;
        G_BossBackFireRender = null;

        G_LockonArrowObj = null;
		G_LockonArrow = null;

        G_ChargeEffectObj = null;
        G_LaunchEffectObj = null;
        G_MMLaunchEffectObj = null;
        // Clearing both bomb references makes the first SetSuicideBomb create the bomb.
        G_SuicideBombObj = null;
        G_SuicideBombScr = null;

        G_ShieldStatus = SHIELD_STS.WAIT;
        G_ShieldQuitF = false;
        G_FinishChrPos = Vector3.zero;

        G_ElectricShakeF = false;

        // 下画面用
        G_MyBottomRarityCircleObj = null;
        G_RarityCircleAnim = null;
        G_PlayerTurnAnimationObj = null;
        G_PartnerTurnAnimationObj = null;

        // キックキックドッカン用
        G_SpBackFireObject = null;
        G_SpBackFireRender = null;

        G_KKDFireParticle = null;
        // Only the slots are cleared; the array itself must already exist, or this throws.
        for (int i = 0; i < G_KKDFireEfc.Length; ++i) G_KKDFireEfc[i] = null;
        // Both icon-effect sprites are dereferenced directly, so they must be assigned before
        // Awake runs.
        G_IconEffectArrowSprite.enabled = false;
        G_IconEffectIconSprite.enabled = false;

        // The ability-effect and PvP set-ups run after every field above has been reset.
        this._awakeAbilityArmorEffects();
        this._awakeAbilityDamageAttackUpEffects();
        this._awakeAbilityEvasionEffects();
        this._awakeAbilitystunEvasionEffects();
        this._awakeAbilityStopEffects();
        this._awakeAbilityInitialAtackBuffEffects();
        this._awakeAbilityCounterEffects();
        this.AwakePvP();
    }

    // 初期化パート
    protected override bool Initialize()
    {
        // Each lookup runs only while its field is null, so a later call reuses cached transforms.
        // The paths are relative to this object and nest under Layer1/Layer23/ChrBase, and a
        // failure returns false with the remaining fields unresolved.
        if (G_TransShadow == null)
        {
            if (null == (G_TransShadow = G_Transform.FindChild("Layer1/Layer22"))) { return (false); }
        }
        if (G_TransChara == null)
        {
            if (null == (G_TransChara = G_Transform.FindChild("Layer1/Layer23"))) { return (false); }
        }
        if (G_TransChrBase == null)
        {
            if (null == (G_TransChrBase = G_Transform.FindChild("Layer1/Layer23/ChrBase"))) { return (false); }
        }
        if (G_TransHeadImg == null)
        {
            if (null == (G_TransHeadImg = G_Transform.FindChild("Layer1/Layer23/ChrBase/HeadAnim/img03Head"))) { return (false); }
        }
        if (G_TransBodyImg == null)
        {
            if (null == (G_TransBodyImg = G_Transform.FindChild("Layer1/Layer23/ChrBase/BodyAnim/img03Body"))) { return (false); }
        }
        if (G_TransShadowImg == null)
        {
            if (null == (G_TransShadowImg = G_Transform.FindChild("Layer1/Layer22/CharaShadow"))) { return (false); }
        }
        if (G_TransEffect == null)
        {
            if (null == (G_TransEffect = G_Transform.FindChild("Layer3"))) { return (false); }
        }
        if (G_TransNonScaleOffset == null)
        {
            if (null == (G_TransNonScaleOffset = G_Transform.FindChild("Layer1"))) { return (false); }
        }

        // The weak, killer-target and guarded-target markers start hidden on every successful pass
        // through this point.
        G_ObjWeak.SetActive(false);
        SetAdditionalWeakOFF();
        G_KillerTargetObj.SetActive(false);
        G_GuardedTargetObj.SetActive(false);

        // The UIPanel must sit on this same GameObject.
        if (G_BasePanel == null)
        {
            if (null == (G_BasePanel = G_Transform.GetComponent<UIPanel>())) { return (false); }
        }
        if (G_JumpBody == null)
        {
            // This depends on G_TransChara, which was resolved earlier in this method.
            if (null == (G_JumpBody = G_TransChara.GetComponent<JumpEffect>())) { return (false); }
        }

        // Called here so the shot-fire visuals start off; FixedUpdate only stretches them while
        // G_ShotFireFlag is true.
        ShotFireOFF();

        if (LocalMyAtlas == null)
        {
            // The body sprite's atlas is cached as this ball's own atlas. The electric patterns in
            // _UpdateChrDisp use it, and it is also passed to GetSdChrAtlas. A missing UISprite
            // throws instead of returning false.
            if (null == (LocalMyAtlas = G_TransBodyImg.gameObject.GetComponent<UISprite>().atlas)) { return (false); }
        }

        foreach (var obj in G_StatusEffects)
        {
            var t = obj.GetComponent<Transform>();
            // The 1.44 scale is assigned, not multiplied, so running Initialize again does not
            // compound it.
            t.localScale = new Vector3(1.44f, 1.44f, 1.0f);
        }

        foreach (var obj in G_StatusIconEffects)
        {
            var t = obj.GetComponent<Transform>();
            t.localScale = new Vector3(1.44f, 1.44f, 1.0f);
        }

        {
            var t = G_CounterEffect.GetComponent<Transform>();
            t.localScale = new Vector3(1.44f, 1.44f, 1.0f);
        }

        {
            var t = G_RecoverEffect.GetComponent<Transform>();
            t.localScale = new Vector3(1.44f, 1.44f, 1.0f);
            // The recover effect is scaled like the status effects but starts hidden.
            G_RecoverEffect.SetActive(false);
        }

        G_BottomSmoke.SetActive(false);
        G_BossBottomSmoke.SetActive(false);

        return true;
    }

    /// <summary>
    /// The per-state routines and timers run at the physics rate. Inside FixedUpdate, Unity's
    /// Time.deltaTime returns the fixed timestep.
    /// </summary>
    protected override void FixedUpdate()
    {
        if (!Initialized) { return; }

        switch (GetConf())
        {
            // 待機状態
            case CONF_STS.CONF_INIT: //初期
                // The init, fade and ready states have no per-step work.
                break;
            case CONF_STS.CONF_FADE: //移動中
                break;
            case CONF_STS.CONF_READY: //待機中
                break;

            // 移動処理
            case CONF_STS.CONF_COMMONMOVE: //フィールド通常移動１
                _ChrBallSub_COMMONMOVE();
                break;
            case CONF_STS.CONF_COMMONJUMP: //フィールドジャンプ１
                _ChrBallSub_COMMONJUMP();
                break;
            case CONF_STS.CONF_COMMONJUMPTURN: //フィールドジャンプ後回転
                _ChrBallSub_COMMONJUMPTURN();
                break;
            case CONF_STS.CONF_OFFSETMOVE: //ブロックジャンプ2
                _ChrBallSub_OFFSETMOVE();
                break;
            case CONF_STS.CONF_COMMONROT: // 回転状態
                _ChrBallSub_COMMONROT();
                break;
            case CONF_STS.CONF_KNOCKBACK: // ノックバック処理
                _ChrBallSub_KNOCKBACK();
                break;

            // 死亡処理
            case CONF_STS.CONF_DEADBOUND: //死亡ポンポン
                _ChrBallSub_DEADBOUND();
                break;
            case CONF_STS.CONF_DEAD_EASINGBOUND:
                // A new coroutine is started on every fixed step for as long as the state stays
                // CONF_DEAD_EASINGBOUND.
                this.StartCoroutine(_ChrBallSub_DEAD_EASINGBOUND());
                break;
            case CONF_STS.CONF_DEADBLINK: //死亡点滅
                _ChrBallSub_DEADBLINK();
                break;
            case CONF_STS.CONF_DEADFADE: //死亡フェード
                _ChrBallSub_DEADFADE();
                break;
            case CONF_STS.CONF_PCDEAD: //合体死亡時用リングイン
                _ChrBallSub_PCDEAD();
                break;
            case CONF_STS.CONF_PCREBIRTH: //合体復活フェードイン
                _ChrBallSub_PCREBIRTH();
                break;

            // 勝利周り
            case CONF_STS.CONF_RINGINJUMP: //リングインジャンプ
                _ChrBallSub_RINGINJUMP();
                break;
            case CONF_STS.CONF_RINGINLANDING: //リングインランディング
                _ChrBallSub_RINGINLANDING();
                break;

            // ドロップキック
            case CONF_STS.CONF_DROPJUMP:
                _ChrBallSub_DROPJUMP();
                break;
            case CONF_STS.CONF_DROPAIMING:
                _ChrBallSub_DROPAIMING();
                break;
            case CONF_STS.CONF_DROPWAITAIM:
                _ChrBallSub_DROPWAITAIM();
                break;
            case CONF_STS.CONF_DROPAIM:
                _ChrBallSub_DROPAIM();
                break;
            case CONF_STS.CONF_DROPWAIT:
                _ChrBallSub_DROPWAIT();
                break;
            case CONF_STS.CONF_DROPATACK:
                _ChrBallSub_DROPATACK();
                break;
            case CONF_STS.CONF_DROPEND:
                _ChrBallSub_DROPEND();
                break;

            // アステカラッシュ
            case CONF_STS.CONF_AZTECARUSH_DROPJUMP:
                _ChrBallSub_AZTECARUSH_DROPJUMP();
                break;
            case CONF_STS.CONF_AZTECARUSH_DROPAIMING:
                _ChrBallSub_AZTECARUSH_DROPAIMING();
                break;
            case CONF_STS.CONF_AZTECARUSH_DROPWAIT:
                _ChrBallSub_AZTECARUSH_DROPWAIT();
                break;
            case CONF_STS.CONF_AZTECARUSH_DROPATACK:
                _ChrBallSub_AZTECARUSH_DROPATACK();
                break;
            case CONF_STS.CONF_AZTECARUSH_DROPEND:
                _ChrBallSub_AZTECARUSH_DROPEND();
                break;

            // ターボラッシュドロップキック
            case CONF_STS.CONF_DROPWAIT_B:
                _ChrBallSub_DropAtackB();
				break;
			// The states with empty cases here, CONF_DROPATACK_B and later CONF_BDATKHIT and
			// CONF_MOUNTDROPSTOP, do nothing per step and stay until SetConf changes them.
			case CONF_STS.CONF_DROPATACK_B:
				break;
			case CONF_STS.CONF_ASHURAGYORAI_DROPWAIT:
				_ChrBallSub_AshuraGyoraiAttack();
				break;

            case CONF_STS.CONF_POISONNEEDLE_DROPWAIT:
                _ChrBallSub_PoisonNeedleDropWait();
                break;
            case CONF_STS.CONF_POISONNEEDLE_DROPATTACK:
                _ChrBallSub_PoisonNeedleDropAttack();
                break;
            case CONF_STS.CONF_POISONNEEDLE_DROPEND:
                _ChrBallSub_PoisonNeedleDropEnd();
                break;

            // ラリアット用
            case CONF_STS.CONF_LARIATWAIT:
                _ChrBallSub_LARIATWAIT();
                break;

            case CONF_STS.CONF_LARIATATACK:
                _ChrBallSub_LARIATATACK();
                break;

            // パンチ用
            case CONF_STS.CONF_PUNCHSTART:
                _ChrBallSub_PUNCHSTART();
                break;

            case CONF_STS.CONF_PUNCHEXEC:
                _ChrBallSub_PUNCHEXEC();
                break;

            // ラリアットバウンド用
            case CONF_STS.CONF_BOUNDSTART:
                _ChrBallSub_BOUNDSTART();
                break;

            case CONF_STS.CONF_BOUNDEXEC:
                _ChrBallSub_BOUNDEXEC();
                break;

            case CONF_STS.CONF_BOUNDEND:
                _ChrBallSub_BOUNDEND();
                break;

            // ラリアット水平用
            case CONF_STS.CONF_LARIATWAIT_HORIZONTAL:
                _ChrBallSub_LARIATWAIT_Horizontal();
                break;

            case CONF_STS.CONF_LARIATATACK_HORIZONTAL:
                _ChrBallSub_LARIATATACK_Horizontal();
                break;

            // スプレッド攻撃
            case CONF_STS.CONF_SPREADATTACKSTART:
                _ChrBallSub_SPREADATTACKSTART();
                break;

            case CONF_STS.CONF_SPREADATTACKEXEC:
                _ChrBallSub_SPREADATTACKEXEC();
                break;

            // 射出攻撃
            case CONF_STS.CONF_SHOOTATTACKSTART:
                _ChrBallSub_SHOOTATTACKSTART();
                break;

            case CONF_STS.CONF_SHOOTATTACKEXEC:
                _ChrBallSub_SHOOTATTACKEXEC();
                break;

            // パペットドール用ラリアット
            case CONF_STS.CONF_LARIATREADY_PUPPETDOLL:
                // The coroutine is started once, and the state moves straight to
                // CONF_LARIATWAIT_PUPPETDOLL. That state has no case in this switch, so
                // FixedUpdate stays idle while the coroutine runs.
                this.StartCoroutine(_ChrBallSub_LARIATREADY_PuppetDoll());
                this.SetConf(CONF_STS.CONF_LARIATWAIT_PUPPETDOLL);
                break;

            case CONF_STS.CONF_LARIATATACK_PUPPETDOLL:
                // Same one-shot pattern as the ready case: start the coroutine, then park in the
                // wait state.
                this.StartCoroutine(_ChrBallSub_LARIATATACK_PuppetDoll());
                this.SetConf(CONF_STS.CONF_LARIATWAIT_PUPPETDOLL);
                break;

            // ウォーターシューター用
            case CONF_STS.CONF_XWATERBALLSTART:
                _ChrBallSub_XWATERBALLSTART();
                break;

            case CONF_STS.CONF_XWATERBALLEXEC:
                _ChrBallSub_XWATERBALLEXEC();
                break;

            // 必殺リターン
            case CONF_STS.CONF_COMBORETST:
                _ChrBallSub_COMBORETST();
                break;
            case CONF_STS.CONF_COMBORET:
                _ChrBallSub_COMBORET();
                break;
            case CONF_STS.CONF_COMBORETWT:
                _ChrBallSub_COMBORETWT();
                break;
            case CONF_STS.CONF_COMBOEND:
                _ChrBallSub_COMBOEND();
                break;

            // リターン
            case CONF_STS.CONF_RETURNJUMP:
                _ChrBallSub_RETURNJUMP();
                break;

            // 待機ジャンプ
            case CONF_STS.CONF_WAITJUMP:
                _ChrBallSub_WAITJUMP();
                break;

            case CONF_STS.CONF_FADEDISP: //フェードイン
                _ChrBallSub_FADEDISP();
                break;

            // 超必
            case CONF_STS.CONF_SKLRUSH:
                _ChrBallSub_SKLRUSH();
                break;

            // ウィンジャンプ
            case CONF_STS.CONF_WINJUMP:
                _ChrBallSub_WINJUMP();
                break;

            // 必殺技
            case CONF_STS.CONF_EXDMAGE:
                _ChrBallSub_EXDMAGE();
                break;
            case CONF_STS.CONF_EXDMAGEATK:
                // false is passed as the attack routine's only argument for the per-step call.
                _ChrBallSub_EXDMAGEATK(false);
                break;
            case CONF_STS.CONF_EXDMAGERCV:
                _ChrBallSub_EXDMAGERCV();
                break;

            // 必殺技ワープ用
            case CONF_STS.CONF_EXWARPEND:
                _ChrBallSub_EXWARPEND();
                break;

            // 攻撃外し用
            case CONF_STS.CONF_ATKMISSST:
                _ChrBallSub_ATKMISSST();
                break;
            case CONF_STS.CONF_ATKMISS:
                _ChrBallSub_ATKMISS();
                break;
            case CONF_STS.CONF_ATKMISSED:
                _ChrBallSub_ATKMISSED();
                break;


            // みちがえる用
            case CONF_STS.CONF_BDATKST:
                _ChrBallSub_BDATKST();
                break;
            case CONF_STS.CONF_BDATKJP:
                _ChrBallSub_BDATKJP();
                break;
            case CONF_STS.CONF_BDATKHIT:
                break;

            // マウントドロップ用
            case CONF_STS.CONF_MOUNTDROPJUMP:
                _ChrBallSub_MOUNTDROPJUMP();
                break;
            case CONF_STS.CONF_MOUNTDROPAIMING:
                _ChrBallSub_MOUNTDROPAIMING();
                break;;
            case CONF_STS.CONF_MOUNTDROPWAIT:
                _ChrBallSub_MOUNTDROPWAIT();
                break;
            case CONF_STS.CONF_MOUNTDROPATACK:
                _ChrBallSub_MOUNTDROPATACK();
                break;
            case CONF_STS.CONF_MOUNTDROPSTOP:
                break;
            case CONF_STS.CONF_MOUNTDROPEND:
                _ChrBallSub_MOUNTDROPEND();
                break;

            case CONF_STS.CONF_HURRICANEDAMAGEJUMP:
                _ChrBallSub_HURRICANEDAMAGEJUMP();
                break;
            case CONF_STS.CONF_HURRICANEDAMAGEWAIT:
                _ChrBallSub_HURRICANEDAMGEWAIT();
                break;
            case CONF_STS.CONF_HURRICANEDAMAGEEND:
                _ChrBallSub_HURRICANEDAMAGEEND();
                break;


            // カルフ用
            case CONF_STS.CONF_CULFJUMPHIT:
                _ChrBallSub_CULFJUMPHIT();
                break;
            case CONF_STS.CONF_CULFJUMPUSE:
                _ChrBallSub_CULFJUMPUSE();
                break;
            case CONF_STS.CONF_CULFENDWAIT:
                _ChrBallSub_CULFENDWAIT();
                break;

            case CONF_STS.CONF_DSSNEAK:
                _ChrBallSub_OFFSETSNEAKMOVE();
                break;

            case CONF_STS.CONF_DSSURFACE:
                _ChrBallSub_OFFSETSURFACEMOVE();
                break;

            case CONF_STS.CONF_RAINTAILCORNERJUMP:
                _ChrBallSub_RAINTAILCORNERJUMP();
                break;

            // ボス用KO処理
            case CONF_STS.CONF_BOSSKOST:
                // StartBossKoAnime is called on every fixed step while the state remains
                // CONF_BOSSKOST.
                StartBossKoAnime();
                break;
        }

        // Stretches sprite 3's width by how far the ball has moved in X/Y since G_ShotG_StartPOS,
        // with the height fixed at 248. A move of 100.7 units gives (int)348.7 = 348 by 248.
        if (G_ShotFireFlag == true)
        {
            Vector2 NowPOS = new Vector2(G_Transform.localPosition.x, G_Transform.localPosition.y);
            double Dist = NikuMath.GetPoint2Dist(G_ShotG_StartPOS, NowPOS);
            double BasePixcel = 248;
            G_SprList[3].SetDimensions((int)(BasePixcel + Dist), (int)BasePixcel);
        }

        // Both timers are frozen while the character status check with mask 8192 succeeds, and
        // tick only while it fails.
        if (!SeqBattle.ChkCharaStatus(G_ObjIndex, 8192ul))
        {
            if (G_DmgFaceFrame > 0.0f)
            {
                // The face timer is not clamped, so once it drops to zero or below the > 0 check
                // stops the reset from repeating. On expiry, a live character returns to WAIT and
                // the character's local X offset is zeroed.
                G_DmgFaceFrame -= Time.deltaTime;
                if (G_DmgFaceFrame <= 0.0f)
                {
                    if (SeqBattle.ChkCharaLive(G_ObjIndex)) { SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT); };
                    G_TransChara.localPosition = new Vector3(0.0f, G_TransChara.localPosition.y, G_TransChara.localPosition.z);
                }
            }

            if (G_KnockbackTimer > 0.0f)
            {
                // The knockback timer is clamped to zero, so ClrKnockBack is called once per
                // expiry.
                G_KnockbackTimer -= Time.deltaTime;
                if (G_KnockbackTimer <= 0.0f)
                {
                    G_KnockbackTimer = 0.0f;
                    SeqBattle.ClrKnockBack(G_ObjIndex);
                }
            }
        }

        // The rope counters count fixed steps, not seconds, and are floored at 0. A counter set to
        // 3 reaches 0 after three steps.
        G_DmageRopeInterCnt -= 1;
        if (G_DmageRopeInterCnt <= 0)
        {
            G_DmageRopeInterCnt = 0;
        }

        G_RecoverRopeInterCnt -= 1;
        if (G_RecoverRopeInterCnt <= 0)
        {
            G_RecoverRopeInterCnt = 0;
        }

        G_BoostRopeInterCnt -= 1;
        if (G_BoostRopeInterCnt <= 0)
        {
            G_BoostRopeInterCnt = 0;
        }
    }

    public UISprite headSprite
    {
        get
        {
            // Calls GetComponent on every access; it returns the UISprite on the head image.
            return this.G_TransHeadImg.gameObject.GetComponent<UISprite>() as UISprite;
        }
    }

    public UISprite bodySprite
    {
        get
        {
            return this.G_TransBodyImg.gameObject.GetComponent<UISprite>() as UISprite;
        }
    }

    public CONF_STS GetConf()
    {
        return G_ConfState;
    }

    /// <summary>
    /// Unless _forceF is true, any call made while in CONF_EXDMAGE runs _ChrBallSub_EndExDmage
    /// before the new state is stored, even when the new state is CONF_EXDMAGE again. Passing true
    /// skips that exit step.
    /// </summary>
    public void SetConf(CONF_STS _sts, bool _forceF = false)
    {
        if (GetConf() == CONF_STS.CONF_EXDMAGE && _forceF == false)
        {
            _ChrBallSub_EndExDmage();
        }
        G_ConfState = _sts;
    }

    public bool IsConfReady() { return (GetConf() == CONF_STS.CONF_READY); }
    public bool IsConfKnockBack() { return (GetConf() == CONF_STS.CONF_KNOCKBACK); }
    public bool isConfExWarp { get { return GetConf() == CONF_STS.CONF_EXWARP; } }
    public bool isConfExWarpEnd { get { return GetConf() == CONF_STS.CONF_EXWARPEND; } }
    /// <summary>
    /// True in either of the two warp states.
    /// </summary>
    public bool isConfExWarpOrExWarpEnd { get { return isConfExWarp || isConfExWarpEnd; } }

    public int GetChrID()
    {
        return G_CharaID;
    }

    /// <summary>
    /// Picks the atlas and sprite names for the current pattern, resizes both sprites to their
    /// native pixel size, records the unscaled body height, and then scales the character, shadow
    /// and effect transforms. The atlas has to be set before spriteName so the name is looked up in
    /// the right atlas.
    /// </summary>
    public void _UpdateChrDisp()
    {
        string headSpriteName = string.Empty;
        string bodySpriteName = string.Empty;

        bool isBreak = SeqBattle.GetChrStatus(G_ObjIndex).isBreakOn;
        float NikuSize = RingCashManager.GetCharaSize(G_ObjIndex);
        // The per-stage atlas for this character; LocalMyAtlas is passed along with the index.
        UIAtlas atlas = StageDataManager.Instance.GetSdChrAtlas(G_ObjIndex, LocalMyAtlas);

        switch (G_PatID)
        {
            case NIKU_ENUMS.DISPPAT.ELECTORIC:
                // The electric patterns draw only the body sprite, from the ball's own atlas. The
                // head gets the blank name and keeps its previous atlas.
                G_SprList[2].atlas = LocalMyAtlas;
                headSpriteName = "_blank";
                // ElectoricRopeAnimation works on the body transform and returns the body sprite
                // name. Its second argument is false here and true in the ELECTORIC_RED case.
                bodySpriteName = ElectoricRopeAnimation(
                        G_SprList[2].transform,
                        false
                        );
                break;
            case NIKU_ENUMS.DISPPAT.ELECTORIC_RED:
                G_SprList[2].atlas = LocalMyAtlas;
                headSpriteName = "_blank";
                bodySpriteName = ElectoricRopeAnimation(
                        G_SprList[2].transform,
                        true);
                break;
            case NIKU_ENUMS.DISPPAT.ATACK:
                G_SprList[1].atlas = atlas;
                G_SprList[2].atlas = atlas;
                headSpriteName = "attack_head";
                // The body rotation is reset, so any rotation left on the body transform does not
                // carry into the normal patterns.
                G_SprList[2].transform.localRotation = Quaternion.Euler(0, 0, 0);
                bodySpriteName = "attack_body";
                // 光学迷彩状態の場合はIdle演出を非表示に
                if (chrStatus.IsInvisibleSprite && G_InvisibleIdleAnimationObj != null) G_InvisibleIdleAnimationObj.SetActive(false);
                break;
            case NIKU_ENUMS.DISPPAT.DMAGE:
                G_SprList[1].atlas = atlas;
                G_SprList[2].atlas = atlas;
                headSpriteName = "damage_head";
                G_SprList[2].transform.localRotation = Quaternion.Euler(0, 0, 0);
                bodySpriteName = "stay_body";
                // 光学迷彩状態の場合はIdle演出を非表示に
                if (chrStatus.IsInvisibleSprite && G_InvisibleIdleAnimationObj != null) G_InvisibleIdleAnimationObj.SetActive(false);
                break;
            default:
                G_SprList[1].atlas = atlas;
                G_SprList[2].atlas = atlas;
                headSpriteName = "stay_head";
                G_SprList[2].transform.localRotation = Quaternion.Euler(0, 0, 0);
                bodySpriteName = "stay_body";
                // 光学迷彩状態はWAIT時にのみ切り替え
                if (chrStatus.IsInvisibleSprite) {
                    // While the invisible sprite flag is set, the idle effect is created once
                    // under ChrBase on a default-pattern update. Later updates reuse it, and the
                    // attack and damage patterns hide it.
                    if (G_InvisibleIdleAnimationObj == null && G_InvisibleIdleAnimationObj == null)
                    {
                        var Pfb = new ComboSkillEffect<GameObject>(
                                    G_TransChrBase.gameObject,
                                    this,
                                    ComboSkillEffectPrefabType.Common,
                                    "InvisibleIdle"
                                    );

                        if (Pfb.obj != null) G_InvisibleIdleAnimationObj = Pfb.obj;
                    }
                    // 表示を有効に
                    if (G_InvisibleIdleAnimationObj != null) G_InvisibleIdleAnimationObj.SetActive(true);
                }
                break;
        }

        G_SprList[1].spriteName = headSpriteName;
        G_SprList[2].spriteName = bodySpriteName;

        // MakePixelPerfect resizes each sprite to the native size of the sprite just named, so the
        // height read below matches that sprite.
        G_SprList[1].MakePixelPerfect();
        G_SprList[2].MakePixelPerfect();

        // Runs after the sprite names are set, so the curse overlay is chosen for the same
        // pattern.
        _UpdateBlackWidowDisp();

        // Read before any scaling; the size is applied to the parent transforms, not to the
        // sprite.
        G_SrcChrSizeY = G_SprList[2].height;

        if (G_PatID == NIKU_ENUMS.DISPPAT.ELECTORIC || G_PatID == NIKU_ENUMS.DISPPAT.ELECTORIC_RED)
        {
            // 電撃状態でデータ公開時にスケールが大きくなってしまい、
            // 戻った時とライン接触判定の時に大きさが合わない為、一時的に縮めておく
            NikuSize = NikuSize * BASE_WEAK_SIZE;
        }
        // X and Y get the same factor; Z keeps its current value on all three transforms.
        G_TransChara.localScale = new Vector3(NikuSize, NikuSize, G_TransChara.localScale.z);
        G_TransShadow.localScale = new Vector3(NikuSize, NikuSize, G_TransShadow.localScale.z);
        G_TransEffect.localScale = new Vector3(NikuSize, NikuSize, G_TransEffect.localScale.z);
    }

    /// <summary>
    /// Shows at most one curse overlay. It uses the front overlay for ATACK and the back overlay
    /// for WAIT and DMAGE, and hides both for other patterns, when the curse flag is off, or during
    /// the curse damage animation.
    /// </summary>
    private void _UpdateBlackWidowDisp()
    {
        var Curse = chrStatus.blackWidowCurse;
        if (!Curse.FLAG || isInBlackWidowDamageAnim)
        {
            G_BackBlackWidowObj.SetActive(false);
            G_FrontBlackWidowObj.SetActive(false);
            return;
        }

        switch (G_PatID)
        {
            case NIKU_ENUMS.DISPPAT.ATACK:
                // OPTIONAL_VALUE is cast to int, so any fractional part is truncated before it
                // becomes the overlay strength.
                G_FrontBlackWidowScript.SetStrength((int)Curse.OPTIONAL_VALUE);
                G_BackBlackWidowObj.SetActive(false);
                G_FrontBlackWidowObj.SetActive(true);
                break;
            case NIKU_ENUMS.DISPPAT.WAIT:
            case NIKU_ENUMS.DISPPAT.DMAGE:
                G_BackBlackWidowScript.SetStrength((int)Curse.OPTIONAL_VALUE);
                G_BackBlackWidowObj.SetActive(true);
                G_FrontBlackWidowObj.SetActive(false);
                break;
            default:
                G_BackBlackWidowObj.SetActive(false);
                G_FrontBlackWidowObj.SetActive(false);
                break;
        }
    }
}
