/*
 * Drives a three-ring board effect in battle. Each call to UpdateHellCanvas advances a state that
 * alternates between two phases: placing three rings on distinct random board cells with a rising
 * fade-in, then fading them out. In the fade-out phase, every character id in G_SpiritTargetID
 * also gets a spawned effect, a skill-gauge gain and a shake. The coroutines clear
 * G_HellCanvasAnimFlg when their animation ends, so callers can poll it. Setup runs lazily on the
 * first FixedUpdate, and resume state staged by LoadHellCanvasStatus is applied on a later
 * FixedUpdate, which copies it into the live fields and redraws the rings.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using NORVIRIX;

public class HellCanvas : MonoBehaviour
{
    /// <summary>
    /// Sets the length of the area and staging arrays and the loop bounds, so the four serialized
    /// arrays need at least this many entries, each index referring to the same ring.
    /// </summary>
    private const int SPIRIT_NUM = 3;   // マス雲の数
    private const int SKILLGAIN_COUNT = 1;

    private const float SPIRIT_ANIMEIN_SPEED = 1.5f;
    private const float SPIRIT_ANIMEOUT_SPEED = 0.3f;
    /// <summary>
    /// SpiritReset parks each ring sprite this far below its cell, and the fade-in slides it up to
    /// a local y of 0.
    /// </summary>
    private const float SPIRIT_DOWN_POS = 170f;
    /// <summary>
    /// The fade-out scales each ring's x and y from 1 up to this value while its alpha drops to 0.
    /// </summary>
    private const float SPIRIT_RINGOUT_SCALE = 1.2f;
    private const float SPIRIT_ALPHA = 0.6509804f;

    private const float SPIRIT_FILTER_TIME = 0.5f;
    private readonly Color32 SPIRIT_FILTER_COLOR = new Color32(67, 19, 109, 180);


    /// <summary>
    /// UpdateHellCanvas advances the state by adding 1 to the value, so the order of the members is
    /// the order of the phases.
    /// </summary>
    public enum HELLCANVAS_STS 
    {
        WAIT = 0,       // waitはエンターを押した時にenumが+1なので違う物でないと飛ばされるので注意
        SPIRIT_IN,
        SPIRIT_OUT,
        END,
        CNT,
    }
    /// <summary>
    /// The current phase, which is also read by RestoreHellCanvasDisp to decide whether rings are
    /// shown after a resume.
    /// </summary>
    public HELLCANVAS_STS G_HellCanvasSts { get; set; }
    /// <summary>
    /// Set true when a phase starts, then cleared by the coroutine that finishes that phase's
    /// animation.
    /// </summary>
    public bool G_HellCanvasAnimFlg { get; set; }           // デフォルトfalse

    [SerializeField]
    private GameObject[] SpiritObjList = null;
    [SerializeField]
    private Transform[] SpiritObjTransList = null;
    [SerializeField]
    private Transform[] SpiritSpriteTransList = null;
    [SerializeField]
    private UISprite[] SpiritSpriteList = null;

    private bool G_Initialized = false;
    private List<GameObject> G_SpiritEffectList = new List<GameObject>();
    private List<HellCanvasChara> G_SpiritList = new List<HellCanvasChara>();
    [System.NonSerialized]
    public int[] G_SpiritAreaXList = new int[SPIRIT_NUM];
    [System.NonSerialized]
    public int[] G_SpiritAreaYList = new int[SPIRIT_NUM];
    [System.NonSerialized]
    public List<int> G_SpiritTargetID = new List<int>();

    private GameObject G_SpiritObject;

    /// <summary>中断用</summary>
    private bool G_HellCanvasLoadFlg = false;
    /// <summary>
    /// Staged copies of the state, areas and targets, written by LoadHellCanvasStatus and applied
    /// once by FixedUpdate.
    /// </summary>
    private HELLCANVAS_STS G_HellCanvasLoadSts;     // デフォルトWAIT
    private int[] G_SpiritLoadAreaXList = new int[SPIRIT_NUM];
    private int[] G_SpiritLoadAreaYList = new int[SPIRIT_NUM];
    private List<int> G_SpiritLoadTargetIDList = new List<int>();

    private void Awake()
    {
        G_Initialized = false;
    }

    private void FixedUpdate()
    {
        if (!G_Initialized)
        {
            // The first step only initializes and returns, so any staged resume data is applied on
            // the following step at the earliest.
            G_Initialized = Initialize();
            return;
        }

        // Staged data is copied rather than referenced, and the flag is cleared after the redraw
        // so the restore runs once per load.
        if (G_HellCanvasLoadFlg)
        {
            // 中断復帰処理
            G_HellCanvasSts = G_HellCanvasLoadSts;

            for (int i = 0; i < SPIRIT_NUM; i++)
            {
                G_SpiritAreaXList[i] = G_SpiritLoadAreaXList[i];
                G_SpiritAreaYList[i] = G_SpiritLoadAreaYList[i];
            }
            G_SpiritTargetID.Clear();
            foreach (int i in G_SpiritLoadTargetIDList)
            {
                G_SpiritTargetID.Add(i);
            }

            RestoreHellCanvasDisp();
            G_HellCanvasLoadFlg = false;
        }
    }

    private bool Initialize()
    {
        HellCanvasReset();
        G_HellCanvasSts = HELLCANVAS_STS.WAIT;
        G_HellCanvasAnimFlg = false;

        string org_dir;

        org_dir = "GAME/HellCanvas";
        // If the resource is missing, G_SpiritObject stays null and the fade-out phase skips
        // spawning and waiting on character effects.
        Object pref_obj = Resources.Load(org_dir);
        G_SpiritObject = pref_obj as GameObject;

        return true;
    }

    public bool CheckInit()
    {
        return G_Initialized;
    }

    public void HellCanvasReset()
    {
        // Writes -1 into the cell entries so that no leftover cell from the previous round
        // remains.
        for (int i = 0; i < 3; i++)
        {
            G_SpiritAreaXList[i] = -1;
            G_SpiritAreaYList[i] = -1;
        }

        G_SpiritEffectList.Clear();
        G_SpiritList.Clear();

        SpiritReset();
        SpiritDispOnOff(false);
    }

    public void SpiritDispOnOff(bool _dispflg)
    {
        foreach (GameObject accesogobj in SpiritObjList) accesogobj.SetActive(_dispflg);
    }

    private void SpiritReset()
    {
        foreach (UISprite spirit in SpiritSpriteList)
        {
            spirit.fillAmount = 0f;
            spirit.alpha = 0f;
        }

        foreach (Transform spiritpos in SpiritSpriteTransList)
        {
            Vector3 pos = spiritpos.localPosition;
            // Puts the sprite at its start point for the fade-in: empty fill, invisible, shifted
            // down by SPIRIT_DOWN_POS, and at scale 1 with z kept.
            pos.y = -SPIRIT_DOWN_POS;
            spiritpos.localPosition = pos;
            spiritpos.localScale = new Vector3(1f, 1f, spiritpos.localScale.z);
        }
    }

    public void UpdateHellCanvas()
    {
        // Worked cycle: WAIT(0) becomes SPIRIT_IN(1), SPIRIT_IN becomes SPIRIT_OUT(2), and
        // SPIRIT_OUT becomes END(3), which the next line wraps back to SPIRIT_IN, so calls
        // alternate between the in and out phases.
        G_HellCanvasSts = G_HellCanvasSts + 1;

        if (G_HellCanvasSts == HELLCANVAS_STS.END) G_HellCanvasSts = HELLCANVAS_STS.SPIRIT_IN;

        switch (G_HellCanvasSts)
        {
            case HELLCANVAS_STS.SPIRIT_IN:  // 現れる
                G_HellCanvasAnimFlg = true;

                // Clears the effects and rings from the previous round before new cells are
                // picked.
                HellCanvasReset();

                // とりあえずランダムでマスは決めたよ
                for (int i = 0; i < SPIRIT_NUM; )
                {
                    int randX = (int)NikuMath.GetRandLogic(3, 0, true);
                    int randY = (int)NikuMath.GetRandLogic(3, 0, true);

                    // Rejection sampling: a candidate pair that matches any ring already placed is
                    // thrown away, and i only advances on a unique pair, so the three rings never
                    // share a cell.
                    bool idflg = false;
                    for (int n = 0; n < i; n++)
                    {
                        if(randX == G_SpiritAreaXList[n] && randY == G_SpiritAreaYList[n])
                        {
                            idflg = true;
                            break;
                        }
                    }

                    if (!idflg)
                    {
                        G_SpiritAreaXList[i] = randX;
                        G_SpiritAreaYList[i] = randY;
                        ++i;
                    }
                }

                SpiritDispOnOff(true);

                for (int i = 0; i < SPIRIT_NUM; i++)
                {
                    // Moves each ring's parent to its cell first, then starts the ring animation
                    // inside it, so all three rings animate at once.
                    SpiritObjTransList[i].localPosition = NikuMath.AreaNumtoPos(G_SpiritAreaXList[i], G_SpiritAreaYList[i]);

                    // 各マスでリングがせり上がって現れるアニメーション
                    StartCoroutine(SpiritRingInAnim(i));
                }

                break;

            case HELLCANVAS_STS.SPIRIT_OUT: // 消えてキャラ反撃
                G_HellCanvasAnimFlg = true;

                StartCoroutine(SpiritRingOutStart());
                break;
        }
    }

    private IEnumerator SpiritRingInAnim(int _spiritID)
    {
        // Waits one fixed step before the sound and fade start.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // 音は鳴らす
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_131);

        // Over the run of FloatFade, _t drives the fill from 0 to 1, the alpha from 0 to
        // SPIRIT_ALPHA and the local y from -SPIRIT_DOWN_POS to 0, while x and z are set to 0.
        yield return StartCoroutine(Fade.FloatFade((_t) =>
        {
            SpiritSpriteList[_spiritID].fillAmount = Fade.Lerp(0f, 1f, _t, Easing.Linear);
            SpiritSpriteList[_spiritID].alpha = Fade.Lerp(0f, SPIRIT_ALPHA, _t, Easing.Linear);

            Vector3 pos = new Vector3(0f, Fade.Lerp(-SPIRIT_DOWN_POS, 0f, _t, Easing.Linear));
            SpiritSpriteTransList[_spiritID].localPosition = pos;
        },
        SPIRIT_ANIMEIN_SPEED));

        // Each of the three ring coroutines clears the flag when its own fade ends.
        G_HellCanvasAnimFlg = false;
    }

    private IEnumerator SpiritRingOutStart()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        Coroutine[] corosRing = new Coroutine[SPIRIT_NUM];

        // Starts all ring fade-outs together, then yields on each one in turn, so the code
        // continues only after every ring has finished.
        for (int i = 0; i < SPIRIT_NUM; i++)
        {
            corosRing[i] = StartCoroutine(RingOutSpirit(i)); // そして始まる反撃
        }

        for (int i = 0; i < SPIRIT_NUM; i++)
        {
            yield return corosRing[i];
        }


        if (G_SpiritTargetID.Count > 0)
        {
            // 反撃の叫び演出をグローバル盤面を重くして演出
            for (int i = 0; i < 20; i++)
            {
                // Puts one status flag on each of the 20 character slots for the whole reaction;
                // the same flag is cleared in the final loop below.
                ChrStatus n_chrsts = SeqBattle.GetChrStatus(i);
                n_chrsts.setStatusFlag(268435456ul);
            }

            foreach (int target in G_SpiritTargetID)
            {
                // Only targets within the 0–19 slot range get the second flag, and that flag is
                // cleared per target after the filter fades back.
                if (0 <= target && target < 20)
                {
                    ChrStatus t_chrsts = SeqBattle.GetChrStatus(target);
                    t_chrsts.setStatusFlag(33554432ul);
                }
            }

            // 派手に演出するためのスポット画面の暗幕表示
            SeqBattle.SetSpFilterColorOn(SPIRIT_FILTER_COLOR, SPIRIT_FILTER_TIME);
            // Waits for the colour filter to finish fading in before any effect is spawned.
            yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, SPIRIT_FILTER_TIME);

            if (G_SpiritObject)
            {
                // 生成・初期化
                foreach (int target in G_SpiritTargetID)
                {
                    // Creates one effect per target, parents it to that character's transform, and
                    // scales it up; its HellCanvasChara component is kept so its animation state
                    // can be polled.
                    G_SpiritEffectList.Add(Instantiate(G_SpiritObject, Vector3.one, Quaternion.LookRotation(Vector3.forward)) as GameObject);
                    G_SpiritEffectList[G_SpiritEffectList.Count - 1].transform.parent = SeqBattle.GetChrBall(target).G_TransChara;
                    G_SpiritEffectList[G_SpiritEffectList.Count - 1].transform.Identify();
                    G_SpiritEffectList[G_SpiritEffectList.Count - 1].transform.localScale = new Vector3(1.78f, 1.78f, 1f);
                    G_SpiritList.Add(G_SpiritEffectList[G_SpiritEffectList.Count - 1].GetComponent<HellCanvasChara>());
                }


                // 演出終了確認
                while (true)
                {
                    // Checks every fixed step and leaves once no spawned effect reports
                    // AnimationFlg, so the longest effect sets the wait.
                    bool sflg = false;
                    foreach (HellCanvasChara Spirit in G_SpiritList)
                    {
                        if (Spirit.AnimationFlg)
                        {
                            sflg = true;
                            break;
                        }
                    }

                    if (!sflg)
                    {
                        break;
                    }

                    yield return YieldInstructionCache.WaitForFixedUpdate;
                }


                foreach (int target in G_SpiritTargetID)
                {
                    // 狙われたキャラのチャージゲージを反撃するまで貯める                
                    ChrStatus chrsts = SeqBattle.GetChrStatus(target);

                    // スキルゲージを増やす
                    chrsts.SkillCntGainValue(SKILLGAIN_COUNT);

                    int skill_cnt = chrsts.getSkillCnt(false);
                    SeqBattle.GetChrInfo(target).SetChrDisp(skill_cnt, false, SeqBattle.ChkCharaStop(target));
                    SeqBattle.GetChrInfo(target).SetSkillEffectOFF(SeqBattle.ChkCharaStop(target));

                    SeqBattle.SetCharaPat(target, NIKU_ENUMS.DISPPAT.DMAGE);

                    StartCoroutine(_ChrVibration(target));
                }
                // The count-up effect plays only on the first target's ball, and the Count check
                // above guarantees that index exists.
                StartCoroutine(SeqBattle.GetChrBall(G_SpiritTargetID[0]).SetSkillCountUpEffect());

                yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.5f);

                foreach (HellCanvasChara Spirit in G_SpiritList)
                {
                    // Starts the delete animations without waiting for them, and DeleteSpiritEfc
                    // destroys the objects about SPIRIT_FILTER_TIME later.
                    StartCoroutine(Spirit.ChrDeleteAnime());
                }

                // 暗幕を戻す
                SeqBattle.SetSpFilterFadeIN(SPIRIT_FILTER_TIME);
                yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, SPIRIT_FILTER_TIME);

                foreach (int target in G_SpiritTargetID)
                {
                    // Puts the targets back in their wait pose and removes the per-target flag
                    // before the shared flag is removed from every slot.
                    SeqBattle.SetCharaPat(target, NIKU_ENUMS.DISPPAT.WAIT);
                    ChrStatus n_chrsts = SeqBattle.GetChrStatus(target);
                    n_chrsts.clrStatusFlag(33554432ul);
                }
                for (int i = 0; i < 20; i++)
                {
                    ChrStatus n_chrsts = SeqBattle.GetChrStatus(i);
                    n_chrsts.clrStatusFlag(268435456ul);
                }
            }

            DeleteSpiritEfc();
        }

        // Cleared on every path, with or without targets, which marks the end of the fade-out
        // phase.
        G_HellCanvasAnimFlg = false;
    }

    private IEnumerator RingOutSpirit(int _spiritID)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        yield return StartCoroutine(Fade.FloatFade((_t) =>
        {                                          
            SpiritSpriteList[_spiritID].alpha = Fade.Lerp(SPIRIT_ALPHA, 0f, _t, Easing.Linear);
            // Runs for SPIRIT_ANIMEOUT_SPEED, fading the alpha from SPIRIT_ALPHA to 0 while the x
            // and y scale grow from 1 to SPIRIT_RINGOUT_SCALE.
            SpiritSpriteTransList[_spiritID].localScale = new Vector3(Fade.Lerp(1f, SPIRIT_RINGOUT_SCALE, _t, Easing.Linear), Fade.Lerp(1f, SPIRIT_RINGOUT_SCALE, _t, Easing.Linear), SpiritSpriteTransList[_spiritID].localScale.z);
        },
        SPIRIT_ANIMEOUT_SPEED));
    }

    public void DeleteSpiritEfc()
    {
        foreach (GameObject effobj in G_SpiritEffectList)
        {
            // Destroyed Unity objects compare equal to null, so entries already removed elsewhere
            // are skipped.
            if(effobj != null)
            Destroy(effobj);
        }

        G_SpiritEffectList.Clear();
        G_SpiritList.Clear(); // まだ動いてた時用に消しておく
    }

    private IEnumerator _ChrVibration(int _id, float _gul_move = 3f, float _gul_time = 0.01f)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        ChrStatus chrsts = SeqBattle.GetChrStatus(_id);
        ChrBall chrball = SeqBattle.GetChrBall(_id);
        ChrLife chrlife = SeqBattle.GetChrLife(_id);

        // Turns off the idle motion while shaking, and hides the life gauge when ChkCharaCom is
        // true for this id.
        chrball.ChgChrIdleOFF();
        if (SeqBattle.ChkCharaCom(_id)) { chrlife.SetGuageDispOFF(); }

        Vector3 nowpos = chrsts.nowpos;
        const float vibrationtimeMAX = 0.7f;
        float vibrationtime = vibrationtimeMAX;
        float gultime = 0f;

        bool gulflg = false;
        bool sdflg = false;
        // Each fixed step subtracts fixedDeltaTime from the 0.7 s budget. Example with
        // fixedDeltaTime 0.02: a step that is not moving adds 0.02 to gultime, which is already at
        // least _gul_time (0.01), so it arms a move, and the next step shifts the character by -3
        // or +3 on x. That gives a move about every other step, or about 17 moves over 35 steps.
        while (vibrationtime > 0f)
        {
            if (gulflg)
            {
                if (sdflg) chrsts.setNowPos(new Vector3(nowpos.x + _gul_move, nowpos.y, nowpos.z));
                else chrsts.setNowPos(new Vector3(nowpos.x - _gul_move, nowpos.y, nowpos.z));
                sdflg = !sdflg;

                gulflg = false;
            }
            else
            {
                gultime += Time.fixedDeltaTime;

                if (gultime >= _gul_time)
                {
                    gulflg = true;
                    gultime = 0;
                }
            }
            vibrationtime -= Time.fixedDeltaTime;

            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // Puts the character back at the position read before the shake, whatever side the last
        // move left it on.
        chrsts.setNowPos(nowpos);
    }



    /// <summary>中断処理用関数</summary>
    public void LoadHellCanvasStatus(HELLCANVAS_STS _hell_sts, int[] _hell_areaX, int[] _hell_areaY, List<int> _hell_targetID)
    {
        G_HellCanvasLoadSts = _hell_sts;

        for (int i = 0; i < SPIRIT_NUM; i++)
        {
            // Reads SPIRIT_NUM entries from each area array, so both arrays need at least that
            // many.
            G_SpiritLoadAreaXList[i] = _hell_areaX[i];
            G_SpiritLoadAreaYList[i] = _hell_areaY[i];
        }
        foreach (int i in _hell_targetID)
        {
            // Appends to the staged target list, and FixedUpdate later copies that list into
            // G_SpiritTargetID.
            G_SpiritLoadTargetIDList.Add(i);
        }

        G_HellCanvasLoadFlg = true;
    }

    public void RestoreHellCanvasDisp()
    {
        SpiritDispOnOff(false);

        // Only the fade-in phase leaves visible rings, so only that phase redraws them, fully
        // formed and without replaying the animation. Every other phase leaves them hidden.
        if (G_HellCanvasSts == HELLCANVAS_STS.SPIRIT_IN)
        {
            for (int i = 0; i < SPIRIT_NUM; i++)
            {
                SpiritObjTransList[i].localPosition = NikuMath.AreaNumtoPos(G_SpiritAreaXList[i], G_SpiritAreaYList[i]);
                SpiritSpriteList[i].fillAmount = 1f;
                SpiritSpriteList[i].alpha = SPIRIT_ALPHA;
                SpiritSpriteTransList[i].localPosition = Vector3.zero;
            }
            SpiritDispOnOff(true);
        }
    }
}
