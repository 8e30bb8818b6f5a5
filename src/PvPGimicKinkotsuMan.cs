/*
 * Plays a short PvP gimmick cut-in: a character slides in from x=1000, a speech bubble scales up,
 * the character shakes, and both retract. Awake stores the instance in the static Instance.
 * StartAnimation is accepted only in READY; it moves to EXEC and raises NowFading, and the next
 * Update starts _KinkotsuMain and moves to WAIT. The coroutine runs its steps one after another,
 * then hides the character, lowers NowFading and returns to READY so a new call is accepted.
 */
using UnityEngine;
using System.Collections;

public class PvPGimicKinkotsuMan : MonoBehaviour
{
    //==================================================================
    // ■define
    //==================================================================
    enum KINKOTSUSTS
    {
        READY,
        EXEC,
        WAIT,
        CNT
    };


    //==================================================================
    // ■member
    //==================================================================
    [SerializeField] private GameObject G_KinkotsuObject;       // 骨男オブジェクト
    [SerializeField] private Transform G_KinkotsuTrans;         // 骨男のトランスフォーム
    [SerializeField] private Transform G_FukidashiTrans;        // 吹き出しのトランスフォーム
    /// <summary>
    /// The field's default value, READY (0), matches what Start sets.
    /// </summary>
    private KINKOTSUSTS G_KinkotsuSts;                          // 骨男の状態
    /// <summary>
    /// Stays true from an accepted StartAnimation until _KinkotsuMain ends, and RingGimicPvP polls
    /// it through NowFading to wait for the cut-in.
    /// </summary>
    private bool G_NowFading;   //フェード処理中かどうか

    /// <summary>
    /// These are local positions: the slide-in goes from the start point to the end point, and the
    /// slide-out goes back.
    /// </summary>
    private readonly Vector3 KINKOTSU_ST_POS = new Vector3(1000.0f, 0.0f, 0.0f);
    private readonly Vector3 KINKOTSU_ED_POS = new Vector3(0.0f, 0.0f, 0.0f);
    /// <summary>
    /// The bubble scales between zero in x and y, with z kept at 1, and full size.
    /// </summary>
    private readonly Vector3 FUKI_ST_SCALE = new Vector3(0.0f, 0.0f, 1.0f);
    private readonly Vector3 FUKI_ED_SCALE = new Vector3(1.0f, 1.0f, 1.0f);

    //==================================================================
    // ■instance
    //==================================================================
    public static PvPGimicKinkotsuMan Instance
    {
        get
        {
            return _instance;
        }
    }
    /// <summary>
    /// Awake overwrites this, so the last instance to wake wins, and Update restores it only when
    /// it is null.
    /// </summary>
    private static PvPGimicKinkotsuMan _instance = null;   // インスタンス

    public bool NowFading
    {
        get
        {
            return this.G_NowFading;
        }
    }
    //==================================================================
    // ■method
    //==================================================================

    /// <summary>
    /// シーン開始処理
    /// </summary>
    private void Awake()
    {
        // インスタンス取得
        _instance = this;
    }

    /// <summary>
    /// スタート
    /// </summary>
    private void Start()
    {
        G_KinkotsuSts = KINKOTSUSTS.READY;
        // The character stays hidden until a cut-in runs; the bubble scale is not reset here.
        G_KinkotsuObject.SetActive(false);
    }

    /// <summary>
    /// 更新処理
    /// </summary>
    private void Update()
    {
        // While _instance is null, this frame only reclaims it and skips the state machine.
        if (_instance == null)
        {
            // インスタンス取得
            _instance = this;
            return;
        }
        
        switch (G_KinkotsuSts)
        {
            case KINKOTSUSTS.READY:     // 準備
                break;

            case KINKOTSUSTS.EXEC:      // 演出の実行処理
                // The coroutine is started and the state moves to WAIT in the same frame, so it
                // starts only once, and only the coroutine returns the state to READY.
                StartCoroutine(_KinkotsuMain());
                G_KinkotsuSts = KINKOTSUSTS.WAIT;
                break;

            case KINKOTSUSTS.WAIT:      // 実行待機中
                break;
        }
    }

    /// <summary>
    /// 骨男演出開始処理
    /// </summary>
    public void StartAnimation()
    {
        // A call made during a running cut-in (EXEC or WAIT) is ignored and leaves NowFading
        // unchanged.
        if (G_KinkotsuSts == KINKOTSUSTS.READY)
        {
            G_KinkotsuSts = KINKOTSUSTS.EXEC;   // 演出実行開始

            G_NowFading = true;

        }
    }

    /// <summary>
    /// 骨男演出メイン
    /// </summary>
    private IEnumerator _KinkotsuMain()
    {
        // After one fixed step, each step below is yielded in turn, so the slide-in, bubble
        // growth, shake, slide-out and bubble shrink never overlap.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // 骨男を表示
        G_KinkotsuObject.SetActive(true);

        // 骨男のフェードイン
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) => {
            G_KinkotsuTrans.localPosition = NORVIRIX.Fade.Lerp(KINKOTSU_ST_POS, KINKOTSU_ED_POS, _t, NORVIRIX.Easing.Linear);
        }, 0.15f));

        // 吹き出しのスケールアップ
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) => {
            G_FukidashiTrans.localScale = NORVIRIX.Fade.Lerp(FUKI_ST_SCALE, FUKI_ED_SCALE, _t, NORVIRIX.Easing.Linear);
        }, 0.15f));

        // 骨男が跳ねる
        yield return StartCoroutine(KinkotsuBound());

        // 骨男のフェードアウト
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) => {
            G_KinkotsuTrans.localPosition = NORVIRIX.Fade.Lerp(KINKOTSU_ED_POS, KINKOTSU_ST_POS, _t, NORVIRIX.Easing.Linear);
        }, 0.15f));

        // 吹き出しのスケールダウン
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) => {
            G_FukidashiTrans.localScale = NORVIRIX.Fade.Lerp(FUKI_ED_SCALE, FUKI_ST_SCALE, _t, NORVIRIX.Easing.Linear);
        }, 0.15f));

        // 非表示
        G_KinkotsuObject.SetActive(false);
        // NowFading is lowered only after the character is hidden, and in the same step that READY
        // allows a new StartAnimation.
        G_NowFading = false;

        G_KinkotsuSts = KINKOTSUSTS.READY;
    }

    /// <summary>
    /// PVPの演出テキストを表示するインスタンスの表示非表示切替
    /// </summary>
    /// <param name="_flag"></param>
    public void SetKinkotsuDisp(bool _flag)
    {
        // Deactivating this object also stops its Update and any coroutines running on it,
        // including _KinkotsuMain.
        this.gameObject.SetActive(_flag);
    }

    /// <summary>
    /// 骨男を揺らす
    /// </summary>
    private IEnumerator KinkotsuBound()
    {
        // _anim_frame advances a fixed 1/60 per callback, not by elapsed time, so the wave phase
        // depends on how many callbacks run during the 0.8 fade.
        float _anim_frame = 0;
        // The base is captured when the shake starts and restored after it.
        float _base_posx = G_KinkotsuTrans.localPosition.x;
        float _base_posy = G_KinkotsuTrans.localPosition.y;

        // 骨男を揺らす
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) => {

            float _temp_offset_y = 0.0f;
            _anim_frame += 1.0f / 60.0f;

            _temp_offset_y = NikuMath.GetWaveVal((float)_anim_frame, 0.05f, 3.0f);

            //縦か横どちらか一方に揺らす演出にする
            int _temp_dice = (int)NikuMath.GetRand(100);
            // A new roll is made on every callback, so the axis can switch each step: rolls of 50
            // or more offset y, and lower rolls offset x by the same amount.
            if (_temp_dice >= 50)
            {
                G_KinkotsuTrans.localPosition = new Vector3(_base_posx, _base_posy + _temp_offset_y, G_KinkotsuTrans.localPosition.z);
            }
            else
            {
                G_KinkotsuTrans.localPosition = new Vector3(_base_posx + _temp_offset_y, _base_posy, G_KinkotsuTrans.localPosition.z);
            }

        }, 0.8f));

        // Restoring the base means the slide-out starts from where the shake began.
        G_KinkotsuTrans.localPosition = new Vector3(_base_posx, _base_posy, G_KinkotsuTrans.localPosition.z);
    }
}
