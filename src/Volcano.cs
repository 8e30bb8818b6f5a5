/*
 * Drives one volcano rock on the board through a cycle: it appears, grows in up to three steps,
 * erupts and throws rocks, then starts over at appear. Callers advance it with UpdateVolcanoSts,
 * which moves G_VolcanoSts on by one and starts one of three coroutines. Each coroutine runs while
 * G_VolcanoAnimeF is ANIM, steps through its own counter G_VolcanoAnimeSts, and sets END when
 * done; callers read that flag through VolcanoAnimeChk. The scale at each stage comes from two
 * tables indexed by the status value, one for centre types and one for the rest. A saved state
 * comes in through LoadVolcanoStatus or _VolcanoFirstSetup and is redrawn without animation by
 * RestoreVolcanoDisp, but only after Update has run Initialize.
 */
using UnityEngine;
using System.Collections;
using Niku.Models.Data;

//----------------------------
// 噴火岩クラス
//----------------------------
public class Volcano : MonoBehaviour
{
    //-----------------------------
    // 噴火岩ステータス
    //-----------------------------
    public enum VOLCANO_STS
    {
        /// <summary>
        /// The numeric values of these states index VOLCANO_ANIM_SCALE and
        /// CENTERVOLCANO_ANIM_SCALE, and UpdateVolcanoSts advances them by adding one, so
        /// reordering them changes both the cycle and the scales.
        /// </summary>
        WAIT,           // 待機
        VOLCANOIN,      // 出現
        VOLCANOFIRSTUP, // 一段上昇
        VOLCANOSECONDUP,// 二段上昇
        VOLCANOTHIRDUP, // 三段上昇
        EXPLODE,        // 噴火
        END,

        CNT
    };

    /// <summary>
    /// Overall state of the current stage animation: READY before one starts or after
    /// ResetVolcanoAnimSts, ANIM while a coroutine runs (each coroutine loops only while this
    /// holds), END once that coroutine has finished.
    /// </summary>
    public enum VOLANIM_STS
    {
        READY,          // 準備中
        ANIM,
        END,

        CNT
    };

    /// <summary>
    /// Per-rock state during the eruption: READY until the rock's random start time is reached, FLY
    /// once its parabola has been handed to BulletManager.
    /// </summary>
    public enum VOLBULANM_STS
    {
        READY,          // 準備中
        FLY,
        END,

        CNT
    };

    /// <summary>
    /// Rate for G_VolcanoAnimeFM, which gains deltaTime times 1.5 per step, so going from 0 to 1
    /// needs about 0.67 seconds of summed deltaTime.
    /// </summary>
    private const float VOLCANO_ANM_SPD = 1.5f;     // スケールアニメ速度
    /// <summary>
    /// Sizes the per-rock arrays in _VolcanoAnmExplode and sets how many rocks are created and
    /// launched per eruption.
    /// </summary>
    private const int VOLCANO_BULLETCT = 8;         // 飛ばす岩の数
    /// <summary>
    /// Passed to NikuMath.GetRandF to draw each rock's launch time, which is compared against
    /// G_VolcanoAnimeFM, so it is in the same progress units.
    /// </summary>
    private const float VOLCANO_SHOT_TM = 0.3f;     // 岩が全部だ終わる時間
    /// <summary>
    /// Distance of the landing point from the volcano position, fed to NikuMath.GetAng2Vect with a
    /// random angle.
    /// </summary>
    private const int VOLCANO_BULDIST = 240;        // 着弾点距離
    private const float VOLCANO_BULHEIGHT = 200f;   // 岩の高さ
    private const float VOLCANO_BULSPEED = 1f;      // 岩の飛ぶ速度

    [SerializeField]
    private Transform VolcanoTrans;                 // 噴火岩のトランス

    [SerializeField]
    private UISprite VolcanoMainSprite;

    [SerializeField]
    private UISprite VolcanoCoverSprite;

    /// <summary>
    /// Set by Initialize on the first Update; _VolcanoFirstSetup waits on it, and the load in
    /// Update is held back until it is true.
    /// </summary>
    private bool G_Initialized = false;         // 初期化状態
    /// <summary>
    /// Step counter inside the running coroutine; each coroutine treats 0 as its start step, and
    /// UpdateVolcanoSts resets it to 0 before starting one.
    /// </summary>
    private int G_VolcanoAnimeSts;              // 噴火岩アニメの状態

    private VOLANIM_STS G_VolcanoAnimeF;        // 噴火岩アニメのステータス
    /// <summary>
    /// Shared 0-to-1 progress of the current step; it is reset to 0 at step changes and clamped to
    /// exactly 1 at the end, so the final scale is taken straight from the table.
    /// </summary>
    private float G_VolcanoAnimeFM;             // 噴火岩アニメ用

    // データ読み込み時用
    private bool G_VolcanoLoadFlg;
    /// <summary>
    /// Pending values from LoadVolcanoStatus, copied into the public properties by Update while
    /// G_VolcanoLoadFlg is set.
    /// </summary>
    private CanvasPatternData.Position G_VolcanoLoadPos;
    private VOLCANO_STS G_VolcanoLoadSts;
    private int G_VolcanoLoadIndex;

    /// <summary>
    /// Uniform scale per VOLCANO_STS value: WAIT 0, VOLCANOIN 0.5, the three rises 0.75, 1.0 and
    /// 1.25, EXPLODE 0 and END -1.
    /// </summary>
    private readonly float[] VOLCANO_ANIM_SCALE = {0.0f,
                                                   0.5f,
                                                   0.75f,
                                                   1.0f,
                                                   1.25f,
                                                   0.0f,
                                                   -1.0f};

    /// <summary>
    /// Same layout for the centre types, one step larger at each stage, e.g. VOLCANOIN 0.75 and
    /// VOLCANOTHIRDUP 1.5.
    /// </summary>
    private readonly float[] CENTERVOLCANO_ANIM_SCALE = {0.0f,
                                                         0.75f,
                                                         1.0f,
                                                         1.25f,
                                                         1.5f,
                                                         0.0f,
                                                         -1.0f};

    // 噴火岩の位置
    public CanvasPatternData.Position G_VolcanoPos{ get; set; }

    // 噴火岩のステータス
    public VOLCANO_STS G_VolcanoSts{ get; set; }

    /// <summary>
    /// Selects the scale table and whether the volcano starts at VOLCANOIN or VOLCANOFIRSTUP; set
    /// to Volcano on init and reset, and reread by index from StageDataManager in
    /// RestoreVolcanoDisp and _VolcanoFirstSetup.
    /// </summary>
    public CanvasData.Type G_VolcanoType{ get; set; }

    // 何番目の噴火岩か
    public int G_VolcanoIndex{ get; set; }

    /// <summary>
    /// 初回呼び出し
    /// </summary>
    private void Awake()
    {
		// Cleared here so that Update runs Initialize on the first frame.
		G_Initialized = false;
    }

    /// <summary>
    /// 毎度呼び出し
    /// </summary>
    private void Update()
    {
    	if( !G_Initialized )
        {
			// Initialization takes the whole first Update and a pending load is applied from the
			// next one; since Initialize leaves G_VolcanoLoadFlg alone, a LoadVolcanoStatus made
			// before the first Update survives it.
			G_Initialized = Initialize();
			return;
    	}

        if( G_VolcanoLoadFlg )
        {
            // Apply the stashed load and redraw at once, then clear the flag so each load is
            // applied only once.
            G_VolcanoPos = G_VolcanoLoadPos;
            G_VolcanoSts = G_VolcanoLoadSts;
            G_VolcanoIndex = G_VolcanoLoadIndex;

            RestoreVolcanoDisp();

            G_VolcanoLoadFlg = false;
        }
    }

    /// <summary>
    /// 噴火岩初期化
    /// </summary>
    private bool Initialize()
    {
        // param 初期化
        G_VolcanoSts    = VOLCANO_STS.WAIT;
        G_VolcanoAnimeSts = 0;
        G_VolcanoAnimeF = VOLANIM_STS.READY;
        G_VolcanoType   = CanvasData.Type.Volcano;

        // Hides both sprites, so the volcano stays invisible until a stage shows it.
        VolcanoOFF();

        return true;
    }

    /// <summary>
    /// 初期化チェック
    /// </summary>
    public bool  CheckInit()
    {
    	return G_Initialized;
	}

    /// <summary>
    /// 噴火岩リセット
    /// </summary>
    public void VolcanoReset()
    {
        // param 初期化
        G_VolcanoSts    = VOLCANO_STS.WAIT;
        G_VolcanoAnimeSts = 0;
        G_VolcanoAnimeF = VOLANIM_STS.READY;
        G_VolcanoType   = CanvasData.Type.Volcano;

        // Unlike Initialize, a reset also drops any load that Update has not yet applied.
        G_VolcanoLoadFlg = false;

        VolcanoOFF();
    }

    /// <summary>
    /// 噴火岩ON
    /// </summary>
    public void VolcanoON()
    {
        VolcanoMainSprite.enabled = true;
        VolcanoCoverSprite.enabled = true;
    }

    /// <summary>
    /// 噴火岩OFF
    /// </summary>
    public void VolcanoOFF()
    {
        VolcanoMainSprite.enabled = false;
        VolcanoCoverSprite.enabled = false;
    }

    /// <summary>
    /// アニメーション状態チェック
    /// </summary>
    public VOLANIM_STS VolcanoAnimeChk()
    {
        // Callers poll this for END to learn that the stage animation started by UpdateVolcanoSts
        // has finished.
        return G_VolcanoAnimeF;
    }

    /// <summary>
    /// アニメーション状態リセット
    /// </summary>
    public void ResetVolcanoAnimSts()
    {
        // Setting READY also stops a running coroutine at its next loop check, since each one
        // loops only while the flag is ANIM.
        G_VolcanoAnimeF = VOLANIM_STS.READY;
    }

    /// <summary>
    /// 噴火岩のステータス更新
    /// </summary>
    public void UpdateVolcanoSts()
    {
        VOLCANO_STS _status;

        // ステータスを一個進める
        _status = (VOLCANO_STS)((int)G_VolcanoSts + 1);
        G_VolcanoSts = (VOLCANO_STS)_status;

        if( _status >= VOLCANO_STS.END )
        {   // 噴火し切ったら、出現状態に
            G_VolcanoSts = VOLCANO_STS.VOLCANOIN;
        }

        // Both are set before the coroutine starts, so it begins at its step 0 and its ANIM loop
        // condition holds.
        G_VolcanoAnimeSts = 0;
        G_VolcanoAnimeF = VOLANIM_STS.ANIM;

        switch( G_VolcanoSts )
        {
        case VOLCANO_STS.WAIT:      // 待機
            break;

        case VOLCANO_STS.VOLCANOIN:
            // _VolcanoAnmIN moves the status on to VOLCANOFIRSTUP for three-turn types, so from
            // there they reach EXPLODE after three more calls, while the other types need four.
            StartCoroutine( _VolcanoAnmIN() );

            break;
    
        case VOLCANO_STS.VOLCANOFIRSTUP:
            // All three rises share one coroutine, which reads G_VolcanoSts to choose its target
            // scale.
            StartCoroutine( _VolcanoAnmUP() );

            break;

        case VOLCANO_STS.VOLCANOSECONDUP:
            StartCoroutine( _VolcanoAnmUP() );

            break;

        case VOLCANO_STS.VOLCANOTHIRDUP:
            StartCoroutine( _VolcanoAnmUP() );

            break;

        case VOLCANO_STS.EXPLODE:
            StartCoroutine( _VolcanoAnmExplode() );

            break;
        }
    }

    /// <summary>
    /// 噴火岩出現アニメーション
    /// </summary>
    private IEnumerator _VolcanoAnmIN()
    {
        // Wait one fixed step before reading the step counter.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        int _volcano_scale = 0;

        while( G_VolcanoAnimeF == VOLANIM_STS.ANIM )
        {
            switch( G_VolcanoAnimeSts )
            {
            case 0:     // 噴火アニメ開始
                yield return this.WaitForFixedSeconds( 0.5f );

                SeqBattle.SetBoundEffectEx( 10f, 0.5f, true, 15 );
                Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_42, 1f );

                // 噴火岩の位置設定
                G_VolcanoPos = StageDataManager.Instance.GetRingVolcanoPos( G_VolcanoIndex, GimicManager.Instance.G_VolcanoTiming );

                VolcanoMainSprite.alpha = 1f;
                VolcanoCoverSprite.alpha = 1f;

                // 噴火岩を表示位置に移動
                VolcanoTrans.localPosition = new Vector3( NIKU_DATA.MapGimicVolcanoRakuraiPos[(int)G_VolcanoPos - 1].x, NIKU_DATA.MapGimicVolcanoRakuraiPos[(int)G_VolcanoPos - 1].y, VolcanoTrans.localPosition.z );

                // 噴火岩を有効に
                VolcanoON();

                // 噴火岩の最大スケールを指定
                switch( G_VolcanoType )
                {
                case CanvasData.Type.Volcano:
                case CanvasData.Type.VolcanoExplodeFourTurns:
                case CanvasData.Type.CenterVolcano4Turn:
                    // _volcano_scale is the table index to grow towards, and the status is set to
                    // match so the next advance continues from that stage.
                    _volcano_scale = 1;
                    G_VolcanoSts = (VOLCANO_STS)VOLCANO_STS.VOLCANOIN;
                    break;
                case CanvasData.Type.VolcanoExplodeThreeTurns:
                case CanvasData.Type.CenterVolcano3Turn:
                    _volcano_scale = 2;
                    G_VolcanoSts = (VOLCANO_STS)VOLCANO_STS.VOLCANOFIRSTUP;
                    break;
                }

                G_VolcanoAnimeFM = 0f;
                G_VolcanoAnimeSts = 1;
                break;

            case 1:
                // Add this step's progress; once it reaches 1 it is clamped and END is set, which
                // ends the loop after this pass has still applied the final scale.
                if( ( G_VolcanoAnimeFM += Time.deltaTime * VOLCANO_ANM_SPD ) >= 1.0f )
                {   // 拡大し切ったらアニメ終了
                    G_VolcanoAnimeFM = 1.0f;

                    G_VolcanoAnimeF = VOLANIM_STS.END;
                }

                float tmpscale = 1.0f;
                if( G_VolcanoType == CanvasData.Type.CenterVolcano3Turn
                    || G_VolcanoType == CanvasData.Type.CenterVolcano4Turn )
                {
                    // Linear growth from index 0 (scale 0) to the target, e.g. a
                    // CenterVolcano3Turn at progress 0.5 gets 0 + (1.0 - 0) * 0.5 = 0.5; at
                    // exactly 1 the table value is used directly.
                    tmpscale = G_VolcanoAnimeFM == 1.0f ? CENTERVOLCANO_ANIM_SCALE[_volcano_scale] : CENTERVOLCANO_ANIM_SCALE[0] + ( CENTERVOLCANO_ANIM_SCALE[_volcano_scale] - CENTERVOLCANO_ANIM_SCALE[0] ) * G_VolcanoAnimeFM;
                
                }
                else
                {
                    // Same for the other types: a Volcano at progress 0.5 gets 0.5 * 0.5 = 0.25
                    // and ends at 0.5.
                    tmpscale = G_VolcanoAnimeFM == 1.0f ? VOLCANO_ANIM_SCALE[_volcano_scale] : VOLCANO_ANIM_SCALE[0] + ( VOLCANO_ANIM_SCALE[_volcano_scale] - VOLCANO_ANIM_SCALE[0] ) * G_VolcanoAnimeFM;
                }

                VolcanoTrans.localScale = new Vector3( tmpscale, tmpscale, VolcanoTrans.localScale.z );

                break;
            }

            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        yield break;
    }

    /// <summary>
    /// 噴火岩上昇アニメーション
    /// </summary>
    private IEnumerator _VolcanoAnmUP()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        float start_scl = 0f;
        float end_scl = 0f;

        while( G_VolcanoAnimeF == VOLANIM_STS.ANIM )
        {
            switch( G_VolcanoAnimeSts )
            {
            case 0:     // 噴火アニメ開始
                yield return this.WaitForFixedSeconds( 0.5f );

                SeqBattle.SetBoundEffectEx( 15f, 0.6f, true, 25 );
                Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_42, 1f );

                // Start from the scale now on screen, so the rise continues from wherever the
                // previous stage left it.
                start_scl = VolcanoTrans.localScale.x;

                switch( G_VolcanoSts )
                {
                // The target is the table entry for the current status; for a normal type FIRSTUP
                // is 0.75, SECONDUP 1.0 and THIRDUP 1.25.
                case VOLCANO_STS.VOLCANOFIRSTUP:
                    end_scl = G_VolcanoType == CanvasData.Type.CenterVolcano3Turn
                              || G_VolcanoType == CanvasData.Type.CenterVolcano4Turn ?
                              CENTERVOLCANO_ANIM_SCALE[2] : VOLCANO_ANIM_SCALE[2];
                    break;
                
                case VOLCANO_STS.VOLCANOSECONDUP:
                    end_scl = G_VolcanoType == CanvasData.Type.CenterVolcano3Turn
                              || G_VolcanoType == CanvasData.Type.CenterVolcano4Turn ?
                              CENTERVOLCANO_ANIM_SCALE[3] : VOLCANO_ANIM_SCALE[3];
                    break;
                
                case VOLCANO_STS.VOLCANOTHIRDUP:
                    end_scl = G_VolcanoType == CanvasData.Type.CenterVolcano3Turn
                              || G_VolcanoType == CanvasData.Type.CenterVolcano4Turn ?
                              CENTERVOLCANO_ANIM_SCALE[4] : VOLCANO_ANIM_SCALE[4];
                    break;
                
                }

                G_VolcanoAnimeFM = 0f;
                G_VolcanoAnimeSts = 1;
                break;

            case 1:
                if( ( G_VolcanoAnimeFM += Time.deltaTime * VOLCANO_ANM_SPD) >= 1.0f )
                {   // 拡大し切ったらアニメ終了
                    G_VolcanoAnimeFM = 1.0f;

                    G_VolcanoAnimeF = VOLANIM_STS.END;
                }

                // Only the last rise fades the cover, from alpha 1 down to 0.5 (0.75 at progress
                // 0.5); RestoreVolcanoDisp redraws this stage with the cover at 0.5 to match.
                if( G_VolcanoSts == VOLCANO_STS.VOLCANOTHIRDUP )
                {
                    VolcanoCoverSprite.alpha = 1.0f + -0.5f * G_VolcanoAnimeFM;
                }

                // Example: FIRSTUP on a normal type starting at 0.5 gives 0.5 + 0.25 * 0.4 = 0.6
                // at progress 0.4.
                float tmpscale = G_VolcanoAnimeFM == 1.0f ? end_scl : start_scl + ( end_scl - start_scl ) * G_VolcanoAnimeFM;

                VolcanoTrans.localScale = new Vector3( tmpscale, tmpscale, VolcanoTrans.localScale.z );

                break;

            }

            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        yield break;
    }

    /// <summary>
    /// 噴火岩噴火アニメーション
    /// </summary>
    private IEnumerator _VolcanoAnmExplode()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Per-rock bullet ids, launch times and states, all indexed alike from 0 to
        // VOLCANO_BULLETCT - 1.
        int[] VolBulletID = new int[VOLCANO_BULLETCT];
        float[] VolStartTM = new float[VOLCANO_BULLETCT];

        VOLBULANM_STS[] VolStatus = new VOLBULANM_STS[VOLCANO_BULLETCT];

        bool endchk = false;

        while( G_VolcanoAnimeF == VOLANIM_STS.ANIM )
        {
            switch( G_VolcanoAnimeSts )
            {
            case 0:     // 噴火アニメ開始
                yield return this.WaitForFixedSeconds( 0.5f );

                // 噴火し始めたらカバーは消していいよ
                VolcanoCoverSprite.enabled = false;

                SeqBattle.SetBoundEffectEx( 65, 1.0f, true, 20 );
                Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_41, 1f );

                // 噴火データの取得
                int tmpcnt = 0;
                // Create the rocks and give each a random launch time before any ids are
                // collected.
                for( int ii = 0; ii < VOLCANO_BULLETCT; ii++ )
                {
                    BulletManager.CreateBullet( BulletManager.BULLETTYPE.VOLCANOBUL );

                    // ステータスの初期化
                    float _volStartT = (float)NikuMath.GetRandF( VOLCANO_SHOT_TM, 0 );
                    VolStartTM[ii] = _volStartT;
                    VolStatus[ii] = VOLBULANM_STS.READY;

                }

                // Collect a free VOLCANOBUL id for each rock; when none is found, wait a fixed
                // step and try again, so this step can span several frames.
                while( tmpcnt < VOLCANO_BULLETCT )
                {
                    int tmpid;
                    if( ( tmpid = BulletManager.SerchFreeBullet( BulletManager.BULLETTYPE.VOLCANOBUL, -1 ) ) != -1 )
                    {
                        VolBulletID[tmpcnt] = tmpid;
                        tmpcnt++;
                    }
                    else
                    {
                        yield return YieldInstructionCache.WaitForFixedUpdate;
                    }
                }

                // Progress restarts at 0, so launch times are measured from here.
                G_VolcanoAnimeFM = 0f;
                G_VolcanoAnimeSts = 1;
                break;

            case 1:
                // アニメ加算
                G_VolcanoAnimeFM += Time.deltaTime * VOLCANO_ANM_SPD;
                // Assume all rocks are launched, and clear this below if any is still waiting.
                endchk = true;

                // 噴火岩飛ぶアニメーション
                for( int id = 0; id < VOLCANO_BULLETCT; id++ )
                {
                    // 飛ばし始めチェック
                    if( G_VolcanoAnimeFM >= VolStartTM[id] && VolStatus[id] == VOLBULANM_STS.READY )
                    {
                        // 終点設定
                        float _randF = (float)NikuMath.GetRandF( 360, 0 );
                        // Landing point: 240 units in a random direction, offset from the
                        // volcano's table position on the lines below.
                        Vector2 dstpos = NikuMath.GetAng2Vect( VOLCANO_BULDIST, _randF );

                        // The arc height is 100 plus a random amount from GetRandF(100, 0), and
                        // the speed is 1 plus GetRandF(0.5, 0).
                        float _randH = (float)NikuMath.GetRandF( 100, 0 );
                        float tmpheight = 100f + _randH;

                        float _randS = (float)NikuMath.GetRandF( 0.5f, 0 );
                        float tmpspeed = VOLCANO_BULSPEED + _randS;

                        dstpos = new Vector2( NIKU_DATA.MapGimicVolcanoRakuraiPos[(int)G_VolcanoPos - 1].x + dstpos.x, NIKU_DATA.MapGimicVolcanoRakuraiPos[(int)G_VolcanoPos - 1].y + dstpos.y );

                        // The parabola starts at the volcano's table position; the rock then
                        // becomes FLY, so it is launched only once.
                        BulletManager.SetAnimeParabola( VolBulletID[id], NIKU_DATA.MapGimicVolcanoRakuraiPos[(int)G_VolcanoPos - 1], dstpos, tmpheight, tmpspeed, true );

                        VolStatus[id] = VOLBULANM_STS.FLY;
                    }

                    // 終了チェック
                    if( VolStatus[id] == VOLBULANM_STS.READY )
                    {
                        endchk = false;
                    }
                }

                // アニメ終了
                if( endchk )
                {
                    // Every rock is airborne; G_VolcanoAnimeFM is not reset here because step 2
                    // does not use it.
                    G_VolcanoAnimeSts = 2;
                }

                break;
            case 2:
                // アニメーション終わったかチェック
                endchk = true;
                for( int id = 0; id < VOLCANO_BULLETCT; id++ )
                {
                    // 終了チェック
                    if( VolStatus[id] == VOLBULANM_STS.FLY )
                    {
                        // Only FLY rocks are checked, and any whose BulletManager animation has
                        // not ended keeps the eruption in this step.
                        if( !BulletManager.ChkAnmEnd( VolBulletID[id] ) )
                        {
                            endchk = false;
                        }
                    }
                }

                if( endchk == true )
                {
                    // 噴火が終わったら噴火岩を一旦とめる
                    BulletManager.StopTypeBullet( BulletManager.BULLETTYPE.VOLCANOBUL );

                    // 次の段階へ
                    G_VolcanoAnimeFM = 0f;
                    // Bullets of this type are stopped before the fade begins, and progress
                    // restarts for the fade.
                    G_VolcanoAnimeSts = 3;
                }

                break;

            case 3:
                // Fade the main sprite out over one unit of progress; the cover was already
                // disabled when the eruption began.
                if( ( G_VolcanoAnimeFM += Time.deltaTime * VOLCANO_ANM_SPD ) >= 1.0f )
                {   // フェードアウトしたら噴火岩アニメ終了に
                    G_VolcanoAnimeFM = 1.0f;
                    G_VolcanoAnimeSts = 4;

                    G_VolcanoAnimeF = VOLANIM_STS.END;

                    // 噴火岩のサイズをデフォルト化
                    float volScale = VOLCANO_ANIM_SCALE[0];
                    // The scale goes to table index 0 (0) and both sprites are hidden, so the next
                    // VOLCANOIN grows from nothing.
                    VolcanoTrans.localScale = new Vector3( volScale, volScale, VolcanoTrans.localScale.z );
                    // 噴火岩終了
                    VolcanoOFF();
                }
                else
                {
                    VolcanoMainSprite.alpha = 1.0f - G_VolcanoAnimeFM;
                }

                break;
            }

            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        yield break;
    }

    /// <summary>
    /// 噴火岩の当たり判定
    /// </summary>
    public bool VolcanoGetHit()
    {
        // 噴火中以外は受け付けない
        if( G_VolcanoSts != VOLCANO_STS.EXPLODE )
        {
            // Hits count only while the status is EXPLODE, which stays set from UpdateVolcanoSts
            // until the next advance, not only while rocks are flying.
            return false;
        }

        return true;
    }

    /// <summary>
    /// 噴火岩のカメラゆらしコルーチン
    /// </summary>
    /// <param name="_gul">ゆらす幅</param>
    /// <param name="_time">ゆらす時間</param>
    private IEnumerator _VolcanoGul( float _gul , float _time )
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        float tmpwait = 0f;

        // Shakes the volcano sideways for _time seconds: each time the summed deltaTime passes the
        // fixed interval, x is set to the table position plus a random offset while y stays put.
        while( _time >= 0f )
        {
            _time -= Time.deltaTime;

            if( ( tmpwait += Time.deltaTime ) >= 0.01656659f )
            {
                tmpwait = 0f;

                float _randF = (float)NikuMath.GetRandF( ( _gul * 2 ), 0 );
                // Subtracting _gul from GetRandF(_gul * 2, 0) centres the offset on zero; e.g.
                // with _gul 5, a draw of 7 gives +2.
                float ofsgul = _randF - _gul;

                VolcanoTrans.localPosition = new Vector3( NIKU_DATA.MapGimicVolcanoRakuraiPos[(int)G_VolcanoPos - 1].x + ofsgul, NIKU_DATA.MapGimicVolcanoRakuraiPos[(int)G_VolcanoPos - 1].y , VolcanoTrans.localPosition.z );
            }

            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // 位置回復
        VolcanoTrans.localPosition = new Vector3( NIKU_DATA.MapGimicVolcanoRakuraiPos[(int)G_VolcanoPos - 1].x, NIKU_DATA.MapGimicVolcanoRakuraiPos[(int)G_VolcanoPos - 1].y , VolcanoTrans.localPosition.z );
    
        yield break;
    }

    // 噴火岩の表示を復帰
    public void RestoreVolcanoDisp()
    {
        // Start hidden; only VOLCANOIN through VOLCANOTHIRDUP are shown, so WAIT, EXPLODE and END
        // stay hidden.
        VolcanoOFF();

        switch( G_VolcanoSts )
        {
        case VOLCANO_STS.VOLCANOIN:
        case VOLCANO_STS.VOLCANOFIRSTUP:
        case VOLCANO_STS.VOLCANOSECONDUP:
            VolcanoON();
            VolcanoMainSprite.alpha = 1f;
            VolcanoCoverSprite.alpha = 1f;
            break;
        case VOLCANO_STS.VOLCANOTHIRDUP:
            VolcanoON();
            VolcanoMainSprite.alpha = 1f;
            // The cover is at half alpha, matching where the third rise's fade ends.
            VolcanoCoverSprite.alpha = 0.5f;
            break;
        }

        // The type is reread from stage data by index, since a loaded status does not carry it.
        G_VolcanoType = StageDataManager.Instance.GetRingVolcanoType( G_VolcanoIndex );
        VolcanoTrans.localPosition = new Vector3( NIKU_DATA.MapGimicVolcanoRakuraiPos[(int)G_VolcanoPos - 1].x, NIKU_DATA.MapGimicVolcanoRakuraiPos[(int)G_VolcanoPos - 1].y, VolcanoTrans.localPosition.z );

        // The scale is taken straight from the table by status value, e.g. 1.0 for a normal
        // VOLCANOSECONDUP and 1.25 for a centre one.
        float tmpscale = G_VolcanoType == CanvasData.Type.CenterVolcano3Turn
                              || G_VolcanoType == CanvasData.Type.CenterVolcano4Turn ?
                              CENTERVOLCANO_ANIM_SCALE[(int)G_VolcanoSts] : VOLCANO_ANIM_SCALE[(int)G_VolcanoSts];

        VolcanoTrans.localScale = new Vector3( tmpscale, tmpscale, VolcanoTrans.localScale.z );
    }

    public IEnumerator _VolcanoFirstSetup(int _index)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Waits for Initialize, so that its reset to WAIT and to the Volcano type does not
        // overwrite what this sets.
        while( !G_Initialized )
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        G_VolcanoType = StageDataManager.Instance.GetRingVolcanoType( _index );

        G_VolcanoIndex = _index;

        // 噴火岩の位置設定
        G_VolcanoPos = StageDataManager.Instance.GetRingVolcanoPos( G_VolcanoIndex, GimicManager.Instance.G_VolcanoTiming );

        // The starting status follows the same rule as _VolcanoAnmIN: three-turn types begin at
        // VOLCANOFIRSTUP.
        switch( G_VolcanoType )
        {
        case CanvasData.Type.Volcano:
        case CanvasData.Type.VolcanoExplodeFourTurns:
        case CanvasData.Type.CenterVolcano4Turn:
            G_VolcanoSts = VOLCANO_STS.VOLCANOIN;
            break;
        case CanvasData.Type.VolcanoExplodeThreeTurns:
        case CanvasData.Type.CenterVolcano3Turn:
            G_VolcanoSts = VOLCANO_STS.VOLCANOFIRSTUP;
            break;
        }

        // Shows the volcano at its stage scale at once, without playing the appear animation.
        RestoreVolcanoDisp();
    }

    // 噴火岩のステータスをロード
    public void LoadVolcanoStatus( VOLCANO_STS _vol_sts, CanvasPatternData.Position _vol_pos, int _vol_index )
    {
        // Only stores the values; Update applies them and redraws after initialization, and
        // VolcanoReset discards them if it is called first.
        G_VolcanoLoadSts = _vol_sts;
        G_VolcanoLoadPos = _vol_pos;
        G_VolcanoLoadIndex = _vol_index;

        G_VolcanoLoadFlg = true;
    }
}
