/*
 * Runs the stage gimmicks: volcanoes, rakurai, the hell canvas and a pool of drop-item smokes,
 * with extra objects built on demand from the G_GimicObjs prefabs through SetGimicPrefab. Awake
 * publishes the singleton, and the first Update marks it initialized. The first-setup coroutines
 * then size the volcano and rakurai lists to the stage's counts and run each object's own setup in
 * turn. ResetGimic returns every gimmick to its reset state and sets GimicActive. SaveState and
 * LoadState walk the same fields in the same order, and loading checks each value read against the
 * live one, logging any desynchronization.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Niku.Models.Data;

/// <summary>
/// ギミック管理クラス
/// </summary>
public class GimicManager : MonoBehaviour
{
    /// <summary>
    /// Parallel pools: smoke transform i and smoke animation i belong to the same smoke, and
    /// SetItemDropSmoke and CheckSmokeEnd index both arrays with one value, so they need the same
    /// length and order.
    /// </summary>
    [SerializeField]
    private Transform[] G_TrnDropSmoke;
    [SerializeField]
    private Animation[] G_AnmDropSmoke;
    /// <summary>
    /// Indexed by the integer value of GIMIC_OBJ_ID in SetGimicPrefab, so element order must follow
    /// the enum: VOLCANO is index 1 and RAKURAI index 3.
    /// </summary>
    [SerializeField]
    private GameObject[] G_GimicObjs;
    [SerializeField]
    private HellCanvas G_HellCanvas;                //地獄絵図
    /// <summary>
    /// May be filled in the inspector; the setup and load paths append created volcanoes but never
    /// remove any, so Count can exceed G_VolcanoNum.
    /// </summary>
    [SerializeField]
    private List<Volcano> G_VolcanoList = new List<Volcano>();
    [SerializeField]
    private List<Rakurai> G_RakuraiList = new List<Rakurai>();
    public List<Rakurai> rakuraiList
    {
        get { return G_RakuraiList; }
    }
    /// <summary>
    /// The three labels are replayed by the Play methods below and hidden again by ResetGimic.
    /// </summary>
    [SerializeField]
    private GameObject rakuraiGoroLabel;
    [SerializeField]
    private GameObject rakuraiGoroGoroLabel;
    [SerializeField]
    private GameObject rakuraiDoghonLabel;
    /// <summary>
    /// ギミックのオブジェクトID
    /// </summary>
    public enum GIMIC_OBJ_ID
    {
        CRACK,
        VOLCANO,
        HELL_CANVAS,
        RAKURAI,
        LASER,                  // レーザー
        FIRE,                   // 炎
        STAR,                   // 星
        HEART,                  // ハート
        /// <summary>
        /// Equals the number of entries before it, 8.
        /// </summary>
        CNT
    }
    /// <summary>
    /// 地響きのギミックを使う玉かどうか
    /// </summary>
    public bool GimicActive { get; set; }

    /// <summary>
    /// False from Awake until the first Update runs Initialize; ChkInit reports it.
    /// </summary>
    private bool G_Initialized;
    private static GimicManager G_instance = null;
    /// <summary>
    /// Volcano count for the current stage, set by GimicVolcanoFirstSetUp or LoadState and zeroed
    /// by Initialize; save and load cover only the first this many list entries.
    /// </summary>
    private int G_VolcanoNum;
    private int G_RakuraiNum;
    public int VolcanoNum { get { return G_VolcanoNum; } }
    public int RakuraiNum { get { return G_RakuraiNum; } }

    /// <summary>
    /// Null until Awake runs; ChkInit tests for that, while SetGimicPrefab and outside callers use
    /// it directly.
    /// </summary>
    public static GimicManager Instance
    {
        get { return G_instance; }
    }

    //*ギミックActive状態
    /////
    //用途：ギミックinitialized check
    //注意：
    //		ギミックが有効な場合（地震ギミック）にリングステータスが初期化終了したかチェック。
    //引数：無し
    //戻値：true 初期化終了
    //　　　false 初期化終了していない
    /////
    public static bool ChkInit()
    {
        // Gives false rather than throwing when no manager has woken yet.
        if (Instance != null)
        {
            return Instance.G_Initialized;
        }
        else return false;
    }

    public bool VolcanoChkInit()
    {
        bool init = false;
        // Each pass overwrites init, so the result is the last volcano's CheckInit alone; an empty
        // list gives false.
        for (int i = 0; i < G_VolcanoList.Count; i++)
        {
            init = G_VolcanoList[i].CheckInit();
        }
        return init;
    }

    public bool RakuraiInitialized
    {
        // True when no rakurai returns false from CheckInit, which includes an empty list, unlike
        // VolcanoChkInit.
        get { return !rakuraiList.Exists(aRakurai => !aRakurai.CheckInit()); }
    }

    public bool HellCanvasChkInit()
    {
        bool init = false;
        init = G_HellCanvas.CheckInit();
        return init;
    }
    /////
    //用途：ギミック初期化
    //注意：
    //		
    //引数：なし
    //戻値：true/false  処理終了/処理失敗
    /////
    private bool Initialize()
    {
        //ギミック初期化
        G_VolcanoNum = 0;
        // Always succeeds, so the first Update sets G_Initialized to true; because the count above
        // is zeroed here, a volcano count assigned before that Update does not survive it.
        return true;
    }

    private void Awake()
    {
        // Whichever manager wakes last becomes the singleton; initialization waits for the first
        // Update.
        G_instance = this;
        G_Initialized = false;
    }
    void Start()
    {
    }
    void Update()
    {
        //初回Update処理
        //StartUp関連（NIKU_Start.cs)の処理が終わってからすべき処理
        if (G_Initialized == false)
        {
            // Runs once: after this the flag stays true and Update does nothing more.
            G_Initialized = Initialize();
            return;
        }
    }

    //*ギミックリセット
    /////
    //用途：ギミックのリセット
    //注意：
    //		
    //引数：なし
    //戻値：なし
    /////
    public void ResetGimic()
    {
        //	ギミッックリセット
        //  火山、ラクライ、地獄絵図
        for (int ic = 0; ic < G_VolcanoList.Count; ++ic)
        {
            //火山リセット
            GimicVolcanoReset(ic);
        }
        // Rakurai are reset after every volcano, and the labels are hidden here because the Play
        // methods leave them active.
        rakuraiList.ForEach(aRakurai => aRakurai.RakuraiReset());
        rakuraiGoroLabel.SetActive(false);
        rakuraiGoroGoroLabel.SetActive(false);
        rakuraiDoghonLabel.SetActive(false);

        //地獄絵図リセット
        GimicHellCanvasSetUp();

        // Set only after every gimmick is reset; SaveState writes this flag first and LoadState
        // checks it first.
        GimicActive = true;
    }

    //*火山
    /////
    //用途：ギミックの火山のセットアップ
    //注意：
    //		火山関連
    //引数：何番目の火山か
    //戻値：なし
    /////
    public IEnumerator GimicVolcanoFirstSetUp(int _volnum)
    {
        // Waits one fixed-update step before touching the count; the rest spans several frames
        // because each volcano's setup coroutine is awaited in turn.
        yield return YieldInstructionCache.WaitForFixedUpdate;
        G_VolcanoNum = _volnum;
        //火山
        if (G_VolcanoNum >= 2 &&						//火山数が２個以上
                 G_VolcanoNum > G_VolcanoList.Count)	//リストに登録された火山より多い
        {
            // Volcanoes are created only when two or more are needed, so for 0 or 1 the list must
            // already hold enough. Example: Count 1 and _volnum 3 creates two more, both at
            // element 0 of MapGimicVolcanoRakuraiPos.
            int volcanoListCount = G_VolcanoList.Count;
            while (volcanoListCount < G_VolcanoNum)
            {
                GameObject volcanoObj = SetGimicPrefab(NIKU_DATA.MapGimicVolcanoRakuraiPos[0].x, NIKU_DATA.MapGimicVolcanoRakuraiPos[0].y, GimicManager.GIMIC_OBJ_ID.VOLCANO);
                G_VolcanoList.Add(volcanoObj.GetComponent<Volcano>());
                ++volcanoListCount;
            }
        }
        //火山の出現場所の取得
        int _cnt = StageDataManager.Instance.GetRingVolcanoNum(G_VolcanoTiming);
        //火山を用意した数まで（TimingData）
        for (int ic = 0; ic < _cnt; ++ic)
        {
            // _cnt comes from StageDataManager for G_VolcanoTiming, not from _volnum, and must not
            // exceed the list Count; yield return StartCoroutine waits for each setup to finish
            // before the next starts.
            yield return StartCoroutine(G_VolcanoList[ic]._VolcanoFirstSetup(ic));
        }
    }
    //火山
    public int G_VolcanoTiming;
    //ラクライ
    public int G_RakuraiTiming;
    //火山
    public Volcano.VOLANIM_STS GimicVolcanoAnimeChk(int _id)
    {
        // These accessors index G_VolcanoList directly, so _id must be below its Count.
        return G_VolcanoList[_id].VolcanoAnimeChk();
    }
    //火山
    public void GimicVolcanoAnimStsReset(int _id)
    {
        G_VolcanoList[_id].ResetVolcanoAnimSts();
    }
    //火山
    public bool GetGimicVolcanoExplode(int _id)
    {
        return G_VolcanoList[_id].VolcanoGetHit();
    }
    //火山
    public CanvasPatternData.Position GetGimicVolcanoPos(int _id)
    {
        return G_VolcanoList[_id].G_VolcanoPos;
    }
    //火山
    public void GimicUpdateVolcanoSts(int _id)
    {
        G_VolcanoList[_id].UpdateVolcanoSts();
    }

    /////
    //用途：火山リセット
    //注意：
    //		
    //引数：なし
    //戻値：なし
    /////
    private void GimicVolcanoReset(int _id)
    {
        G_VolcanoList[_id].VolcanoReset();
    }

    /////
    //用途：ラクライギミックのセットアップ
    //注意：
    //		ラクライ関連
    //引数：rakuraiCount ラクライの数
    //戻値：なし
    /////
    public IEnumerator GimicRakuraiFirstSetUp(int rakuraiCount)
    {
        // Same sequence as the volcano setup, except that missing rakurai are created for any
        // count above the list size, including 1.
        yield return YieldInstructionCache.WaitForFixedUpdate;
        G_RakuraiNum = rakuraiCount;
        //ラクライ
        if (G_RakuraiList.Count < G_RakuraiNum)
        {
            int rakuraiListCount = G_RakuraiList.Count;
            while (rakuraiListCount < G_RakuraiNum)
            {
                GameObject rakuraiObj = SetGimicPrefab(NIKU_DATA.MapGimicVolcanoRakuraiPos[0].x, NIKU_DATA.MapGimicVolcanoRakuraiPos[0].y, GimicManager.GIMIC_OBJ_ID.RAKURAI);
                G_RakuraiList.Add(rakuraiObj.GetComponent<Rakurai>());
                ++rakuraiListCount;
            }
        }
        //ラクライの出現場所の取得
        int _cnt = StageDataManager.Instance.GetRingRakuraiNum(G_RakuraiTiming);
        for (int ic = 0; ic < _cnt; ++ic)
        {
            // The count again comes from StageDataManager, here with G_RakuraiTiming, and must not
            // exceed the list Count.
            yield return StartCoroutine(G_RakuraiList[ic]._RakuraiFirstSetup(ic));
        }
    }

    public void PlayGoroLabel()
    {
        // Deactivating first makes the label pass through disable and enable even when it is
        // already showing, so anything started on enable plays again; the next two methods work
        // the same way.
        rakuraiGoroLabel.SetActive(false);
        rakuraiGoroLabel.SetActive(true);
    }
    public void PlayGoroGoroLabel()
    {
        rakuraiGoroGoroLabel.SetActive(false);
        rakuraiGoroGoroLabel.SetActive(true);
    }
    public void PlayDoghonLabel()
    {
        rakuraiDoghonLabel.SetActive(false);
        rakuraiDoghonLabel.SetActive(true);
    }

    //*地獄絵図
    /////
    //用途：ギミックの地獄絵図のセットアップ
    //注意：
    //		
    //引数：なし
    //戻値：なし
    /////
    public void GimicHellCanvasSetUp()
    {
        G_HellCanvas.HellCanvasReset();
    }
    //地獄絵図
    public void GimicUpdateHellCanvas()
    {
        G_HellCanvas.UpdateHellCanvas();
    }
    //地獄絵図
    public bool GimicAnimCheckHellCanvas()
    {
        return G_HellCanvas.G_HellCanvasAnimFlg;
    }
    /////
    //用途：ターゲットリング番号を設定する
    //注意：
    //		
    //引数：なし
    //戻値：なし
    /////
    public void SetHellCanvasTartgetList(List<int> _targetList)
    {
        // The canvas's previous list is emptied, then its field is replaced by the caller's own
        // list object, so later edits by the caller reach the canvas.
        G_HellCanvas.G_SpiritTargetID.Clear();
        G_HellCanvas.G_SpiritTargetID = _targetList;
    }
    //地獄絵図
    public int[] GetGimicHellCanvasAreaX()
    {
        // Returns the canvas's own array, not a copy, so writes through it change the canvas.
        return G_HellCanvas.G_SpiritAreaXList;
    }
    //地獄絵図
    public int[] GetGimicHellCanvasAreaY()
    {
        return G_HellCanvas.G_SpiritAreaYList;
    }

    //生成
    /////
    //用途：ギミッック生成
    //注意：
    //		
    //引数：シーン座標、ギミッック番号、表示時間、サイズ、名前
    //戻値：生成したオブジェクト
    /////
    public GameObject SetGimicPrefab(float _dx, float _dy, GIMIC_OBJ_ID _gimicNo = GIMIC_OBJ_ID.CRACK, float _destroy_time = 0f, float _sx = 1f, float _sy = 1f, string _name = null)
    {
        // Instantiate places the clone at this point in world space, then after parenting the same
        // vector is set as its local position relative to this manager, which is what stays.
        // Example: (10, 20, VOLCANO) gives a volcano at local (10, 20, 0), scale 1, never timed
        // out.
        Vector3 posVc = new Vector3(_dx, _dy, 0);
        Quaternion rot;
        GameObject gimicObj = null;
        //座標、向き
        rot = G_GimicObjs[(int)_gimicNo].transform.rotation;
        //生成
        gimicObj = Instantiate(G_GimicObjs[(int)_gimicNo], posVc, rot) as GameObject;
        //名前
        if (_name != null) gimicObj.name = _name;
        //レイヤー設定
        NGUITools.SetLayer(gimicObj, G_instance.gameObject.layer);
        //ギミックの親設定
        gimicObj.transform.parent = transform;
        //サイズ、座標設定

        gimicObj.transform.localScale = new Vector3(_sx, _sy, 1.0f);
        gimicObj.transform.localPosition = posVc;
        //消去（遅延）
        if (_destroy_time > 0.0f) Destroy(gimicObj, _destroy_time);
        // With _destroy_time at its default of 0, no timed Destroy is scheduled and the object
        // lives until something else removes it.
        return gimicObj;
    }
    //ドロップ煙
    /////
    //用途：ドロップアイテム出現
    //注意：
    //		
    //引数：出現ポジション
    //戻値：配列Index
    /////
    public int SetItemDropSmoke(Vector3 _pos)
    {
        // Takes the first slot whose Animation component is disabled; the slot stays taken until
        // CheckSmokeEnd disables it again.
        for (int ic = 0; ic < G_AnmDropSmoke.Length; ic++)
        {
            if (G_AnmDropSmoke[ic].enabled == false)
            {
                G_TrnDropSmoke[ic].transform.localPosition = _pos;
                //表示ON
                G_TrnDropSmoke[ic].transform.gameObject.SetActive(true);
                G_AnmDropSmoke[ic].enabled = true;
                G_AnmDropSmoke[ic].Play();
                //終了チェック開始
                StartCoroutine(CheckSmokeEnd(ic));
                return ic;
            }
        }
        // Every smoke is in use, so nothing is shown.
        return -1;
    }
    /////
    //用途：ドロップ煙終了チェック
    //注意：
    //		
    //引数：配列Index
    //戻値：無し
    /////
    private IEnumerator CheckSmokeEnd(int _id)
    {
        // isPlaying is first checked one fixed-update step after Play, then once per step until it
        // turns false.
        yield return YieldInstructionCache.WaitForFixedUpdate;	//Wait for animation to finish playing
        while (G_AnmDropSmoke[_id].isPlaying)
            yield return YieldInstructionCache.WaitForFixedUpdate; //Wait for animation to finish playing
        //アニメOFF
        G_AnmDropSmoke[_id].Stop();
        // Disabling the component is what returns this slot to the pool searched by
        // SetItemDropSmoke.
        G_AnmDropSmoke[_id].enabled = false;
        //表示OFF
        G_TrnDropSmoke[_id].transform.gameObject.SetActive(false);
    }

    public void LoadState(ByteStream readOnlyData)
    {
        // Each Read gets the current value as the expected one and a callback that logs a
        // desynchronization naming the field; the value read is then stored. Reads must match
        // SaveState's writes in order and type.
        var isGimicActive = GimicActive;
        readOnlyData.Read(ref isGimicActive, GimicActive, assertFailLog => BattleLogger.LogException(string.Format("Desynchronized Gimic.GimicActive: {0}", assertFailLog), false));
        GimicActive = isGimicActive;

        LoadStateVolcano(readOnlyData);
        LoadStateRakurai(readOnlyData);
        LoadStateHellCanvas(readOnlyData);
    }

    private void LoadStateVolcano(ByteStream readOnlyData)
    {
        var volcanoNum = G_VolcanoNum;
        var volcanoTiming = G_VolcanoTiming;
        readOnlyData.Read(ref volcanoNum, G_VolcanoNum, assertFailLog => BattleLogger.LogException(string.Format("Desynchronized Gimic.G_VolcanoNum: {0}", assertFailLog), false));
        readOnlyData.Read(ref volcanoTiming, G_VolcanoTiming, assertFailLog => BattleLogger.LogException(string.Format("Desynchronized Gimic.G_Timing: {0}", assertFailLog), false));
        G_VolcanoNum = volcanoNum;
        G_VolcanoTiming = volcanoTiming;

        // Created only for counts of two or more, as in the first setup, but placed at element 3
        // of MapGimicVolcanoRakuraiPos; their real state is loaded below.
        if (G_VolcanoNum >= 2 && G_VolcanoList.Count < G_VolcanoNum)
        {
            for (int i = G_VolcanoList.Count; i < G_VolcanoNum; ++i)
            {
                GameObject volcanoObj = SetGimicPrefab(NIKU_DATA.MapGimicVolcanoRakuraiPos[3].x, NIKU_DATA.MapGimicVolcanoRakuraiPos[3].y, GimicManager.GIMIC_OBJ_ID.VOLCANO);
                G_VolcanoList.Add(volcanoObj.GetComponent<Volcano>());
            }
        }

        // Surplus entries are reset, not destroyed, from the end down. Example: Count 3 and a
        // loaded count of 1 resets entries 2 and 1 and loads state only for entry 0.
        if (G_VolcanoList.Count > G_VolcanoNum)
        {
            for (int i = G_VolcanoList.Count - 1; i >= G_VolcanoNum; --i)
            {
                G_VolcanoList[i].VolcanoReset();
            }
        }

        // Per volcano the stream holds status, position and index as ints, cast back to their enum
        // types before LoadVolcanoStatus applies them.
        for (int i = 0; i < G_VolcanoNum; ++i)
        {
            var volcanoSts = (int)G_VolcanoList[i].G_VolcanoSts;
            var volcanoPos = (int)G_VolcanoList[i].G_VolcanoPos;
            var volcanoIndex = G_VolcanoList[i].G_VolcanoIndex;
            readOnlyData.Read(ref volcanoSts, (int)G_VolcanoList[i].G_VolcanoSts, assertFailLog => BattleLogger.LogException(string.Format("Desynchronized Gimic.G_VolcanoSts: {0}", assertFailLog), false));
            readOnlyData.Read(ref volcanoPos, (int)G_VolcanoList[i].G_VolcanoPos, assertFailLog => BattleLogger.LogException(string.Format("Desynchronized Gimic.G_VolcanoPos: {0}", assertFailLog), false));
            readOnlyData.Read(ref volcanoIndex, G_VolcanoList[i].G_VolcanoIndex, assertFailLog => BattleLogger.LogException(string.Format("Desynchronized Gimic.G_VolcanoIndex: {0}", assertFailLog), false));
            G_VolcanoList[i].LoadVolcanoStatus((Volcano.VOLCANO_STS)volcanoSts, (CanvasPatternData.Position)volcanoPos, volcanoIndex);
        }
    }

    private void LoadStateRakurai(ByteStream readOnlyData)
    {
        var rakuraiNum = G_RakuraiNum;
        var rakuraiTiming = G_RakuraiTiming;
        readOnlyData.Read(ref rakuraiNum, G_RakuraiNum, assertFailLog => BattleLogger.LogException(string.Format("Desynchronized Gimic.G_RakuraiNum: {0}", assertFailLog), false));
        readOnlyData.Read(ref rakuraiTiming, G_RakuraiTiming, assertFailLog => BattleLogger.LogException(string.Format("Desynchronized Gimic.G_RakuraiTiming: {0}", assertFailLog), false));
        G_RakuraiNum = rakuraiNum;
        G_RakuraiTiming = rakuraiTiming;

        // Unlike the volcano path, any shortfall is created, so a count of 1 with an empty list
        // creates one rakurai.
        if (G_RakuraiList.Count < G_RakuraiNum)
        {
            for (int i = G_RakuraiList.Count; i < G_RakuraiNum; ++i)
            {
                GameObject rakuraiObj = SetGimicPrefab(NIKU_DATA.MapGimicVolcanoRakuraiPos[3].x, NIKU_DATA.MapGimicVolcanoRakuraiPos[3].y, GimicManager.GIMIC_OBJ_ID.RAKURAI);
                G_RakuraiList.Add(rakuraiObj.GetComponent<Rakurai>());
            }
        }

        if (G_RakuraiList.Count > G_RakuraiNum)
        {
            for (int i = G_RakuraiList.Count - 1; i >= G_RakuraiNum; --i)
            {
                G_RakuraiList[i].RakuraiReset();
            }
        }

        for (int i = 0; i < G_RakuraiNum; ++i)
        {
            var rakuraiSts = (int)G_RakuraiList[i].G_RakuraiSts;
            var rakuraiPos = (int)G_RakuraiList[i].G_RakuraiPos;
            var rakuraiIndex = G_RakuraiList[i].G_RakuraiIndex;
            readOnlyData.Read(ref rakuraiSts, (int)G_RakuraiList[i].G_RakuraiSts, assertFailLog => BattleLogger.LogException(string.Format("Desynchronized Gimic.G_RakuraiSts: {0}", assertFailLog), false));
            readOnlyData.Read(ref rakuraiPos, (int)G_RakuraiList[i].G_RakuraiPos, assertFailLog => BattleLogger.LogException(string.Format("Desynchronized Gimic.G_RakuraiPos: {0}", assertFailLog), false));
            readOnlyData.Read(ref rakuraiIndex, G_RakuraiList[i].G_RakuraiIndex, assertFailLog => BattleLogger.LogException(string.Format("Desynchronized Gimic.G_RakuraiIndex: {0}", assertFailLog), false));
            G_RakuraiList[i].LoadRakuraiStatus((Rakurai.RAKURAI_STS)rakuraiSts, (CanvasPatternData.Position)rakuraiPos, rakuraiIndex);
        }
    }

    private void LoadStateHellCanvas(ByteStream readOnlyData)
    {
        // Read order: status, target count, one X and one Y per area slot, then the target IDs.
        var hellCanvasSts = (int)G_HellCanvas.G_HellCanvasSts;
        var spiritTargetCount = G_HellCanvas.G_SpiritTargetID.Count;
        readOnlyData.Read(ref hellCanvasSts, (int)G_HellCanvas.G_HellCanvasSts, assertFailLog => BattleLogger.LogException(string.Format("Desynchronized Gimic.G_HellCanvasSts: {0}", assertFailLog), false));
        readOnlyData.Read(ref spiritTargetCount, G_HellCanvas.G_SpiritTargetID.Count, assertFailLog => BattleLogger.LogException(string.Format("Desynchronized Gimic.G_SpiritTargetID.Count: {0}", assertFailLog), false));

        // Values go into fresh arrays, so the canvas changes only through LoadHellCanvasStatus at
        // the end; the number of pairs comes from the live X array's length, not from the stream.
        var spiritAreaXList = new int[G_HellCanvas.G_SpiritAreaXList.Length];
        var spiritAreaYList = new int[G_HellCanvas.G_SpiritAreaYList.Length];
        for (int i = 0; i < G_HellCanvas.G_SpiritAreaXList.Length; ++i)
        {
            spiritAreaXList[i] = G_HellCanvas.G_SpiritAreaXList[i];
            spiritAreaYList[i] = G_HellCanvas.G_SpiritAreaYList[i];
            readOnlyData.Read(ref spiritAreaXList[i], G_HellCanvas.G_SpiritAreaXList[i], assertFailLog => BattleLogger.LogException(string.Format("Desynchronized Gimic.G_SpiritAreaXList: {0}", assertFailLog), false));
            readOnlyData.Read(ref spiritAreaYList[i], G_HellCanvas.G_SpiritAreaYList[i], assertFailLog => BattleLogger.LogException(string.Format("Desynchronized Gimic.G_SpiritAreaYList: {0}", assertFailLog), false));
        }

        var spiritTargetIDs = new List<int>();
        for (int i = 0; i < spiritTargetCount; ++i)
        {
            // Appending -1 makes index i exist when the live list is shorter than the loaded
            // count, so it can serve as the expected value.
            G_HellCanvas.G_SpiritTargetID.Add(-1);
            var ID = G_HellCanvas.G_SpiritTargetID[i];
            readOnlyData.Read(ref ID, G_HellCanvas.G_SpiritTargetID[i], assertFailLog => BattleLogger.LogException(string.Format("Desynchronized Gimic.G_SpiritTargetID: {0}", assertFailLog), false));
            spiritTargetIDs.Add(ID);
        }
        G_HellCanvas.LoadHellCanvasStatus((HellCanvas.HELLCANVAS_STS)hellCanvasSts, spiritAreaXList, spiritAreaYList, spiritTargetIDs);
    }

    public void SaveState(ByteStream writeOnlyData)
    {
        var isGimicActive = GimicActive;
        // The order of writes here fixes the stream layout that LoadState reads back.
        writeOnlyData.Write(ref isGimicActive);

        SaveStateVolcano(writeOnlyData);
        SaveStateRakurai(writeOnlyData);
        SaveStateHellCanvas(writeOnlyData);
    }

    private void SaveStateVolcano(ByteStream writeOnlyData)
    {
        var volcanoNum = G_VolcanoNum;
        var volcanoTiming = G_VolcanoTiming;
        writeOnlyData.Write(ref volcanoNum);
        writeOnlyData.Write(ref volcanoTiming);
        
        // Only the first G_VolcanoNum entries are written, so extra list entries carry no saved
        // state.
        for (int i = 0; i < G_VolcanoNum; ++i)
        {
            var volcanoSts = (int)G_VolcanoList[i].G_VolcanoSts;
            var volcanoPos = (int)G_VolcanoList[i].G_VolcanoPos;
            var volcanoIndex = G_VolcanoList[i].G_VolcanoIndex;
            writeOnlyData.Write(ref volcanoSts);
            writeOnlyData.Write(ref volcanoPos);
            writeOnlyData.Write(ref volcanoIndex);
        }
    }

    private void SaveStateRakurai(ByteStream writeOnlyData)
    {
        var rakuraiNum = G_RakuraiNum;
        var rakuraiTiming = G_RakuraiTiming;
        writeOnlyData.Write(ref rakuraiNum);
        writeOnlyData.Write(ref rakuraiTiming);
        
        for (int i = 0; i < G_RakuraiNum; ++i)
        {
            var rakuraiSts = (int)G_RakuraiList[i].G_RakuraiSts;
            var rakuraiPos = (int)G_RakuraiList[i].G_RakuraiPos;
            var rakuraiIndex = G_RakuraiList[i].G_RakuraiIndex;
            writeOnlyData.Write(ref rakuraiSts);
            writeOnlyData.Write(ref rakuraiPos);
            writeOnlyData.Write(ref rakuraiIndex);
        }
    }

    private void SaveStateHellCanvas(ByteStream writeOnlyData)
    {
        var hellCanvasSts = (int)G_HellCanvas.G_HellCanvasSts;
        // The target count goes before the area pairs, though the IDs come after them, so the
        // loader knows how many IDs to read.
        var spiritTargetCount = G_HellCanvas.G_SpiritTargetID.Count;
        writeOnlyData.Write(ref hellCanvasSts);
        writeOnlyData.Write(ref spiritTargetCount);

        // Y is read at the X index, so both arrays must be the same length.
        for (int i = 0; i < G_HellCanvas.G_SpiritAreaXList.Length; ++i)
        {
            var xValue = G_HellCanvas.G_SpiritAreaXList[i];
            var yValue = G_HellCanvas.G_SpiritAreaYList[i];
            writeOnlyData.Write(ref xValue);
            writeOnlyData.Write(ref yValue);
        }

        foreach(var spiritTargetId in G_HellCanvas.G_SpiritTargetID)
        {
            var ID = spiritTargetId;
            writeOnlyData.Write(ref ID);
        }
    }
}
