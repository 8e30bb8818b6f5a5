/*
 * Plays a short ring-announcer cut-in: a character slides in, a speech bubble grows, the character
 * shakes, then both leave again. StartAnaAnimation only records the request and sets the state to
 * EXEC. Update sees EXEC on a later frame, starts the coroutine that matches the recorded side and
 * moves to WAIT. That coroutine sets READY again when it ends, so only one cut-in plays at a time.
 * The static TotalDamage and MaxHit must be filled in before a commentator request, because its
 * line is built from them when it starts.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// リングアナの管理用スクリプトです。
/// </summary>
public class RingAna : MonoBehaviour
{
  /// <summary>
  /// アナウンス配置場所関係
  /// </summary>
  public enum ANASIDE
  {
    /// <summary>
    /// LEFT (0), RIGHT (1) and NAKANO (2) double as indices into the serialized arrays below. NONE
    /// is written back when a playback ends. PVPKKD has no slot of its own and reuses the RIGHT
    /// slot.
    /// </summary>
    NONE = -1,
    LEFT,       // 左側
    RIGHT,      // 右側
    NAKANO,     // 解説者ボイス
    PVPKKD,     // PvP火事場のクソ力発動中
    CNT,
  };

  /// <summary>
  /// リングアナの状態
  /// </summary>
  private enum ANASTS
  {
    /// <summary>
    /// States cycle READY → EXEC (requested) → WAIT (coroutine running) → READY. Only the four
    /// playback coroutines set READY again.
    /// </summary>
    READY = 0,
    EXEC,
    WAIT,

    CNT,
  };

  /// <summary>
  /// All four arrays are indexed by (byte)ANASIDE, so each needs entries at 0, 1 and 2 that belong
  /// to the same announcer.
  /// </summary>
  [SerializeField]
  private GameObject[] G_AnaObject;         // アナ角度毎の親オブジェクト

  [SerializeField]
  private Transform[] G_AnaTrans;           // アナウンスのTransform格納用変数

  [SerializeField]
  private UILabel[] G_AnaLabel;             // アナウンスのラベル

  [SerializeField]
  private Transform[] G_FukidashiTrans;     // 吹き出しのTransform格納用変数

  private ANASTS G_AnaSts;                  // ステータス管理用変数

  private ANASIDE G_AnaSide;                // アナ位置種類設定用変数

  /// <summary>
  /// Set by every accepted call to StartAnaAnimation and cleared when a playback finishes.
  /// </summary>
  private bool G_NowFading;                 // 台詞遷移中フラグ

  // リングアナのセリフの配列生成
  private string[] RingAnaTextList = new string[] { "おおーっと！！", "こ、これはー！！", "つ、ついに出るか！？", "パワーがたまったぞーっ！", "必殺技かっ！？" };

  // 解説者の台詞
  private static string[] NakanoTextList = new string[] { "おおー！！\n{0:N0}ダメージです！", "{0:N0}ダメージが出ました！\nすごいですねぇ～", "これは素晴らしい！\nな、なんと{0:N0}ダメージだ！" };

  // PvP対人戦火事場のクソ力関係
  private string RingAnaTextPvPKKD = "なんということだ\n火事場のクソ力だー！";

  /// <summary>
  /// The left announcer enters from x = -1000 and the right one from x = +1000; both stop at the
  /// local origin.
  /// </summary>
  private readonly Vector3 ANAL_START_POS = new Vector3(-1000f, 0f, 0f);

  private readonly Vector3 ANAR_START_POS = new Vector3(1000f, 0f, 0f);

  private readonly Vector3 ANAL_END_POS = new Vector3(0f, 0f, 0f);

  private readonly Vector3 ANAR_END_POS = new Vector3(0f, 0f, 0f);

  /// <summary>
  /// The commentator stops at x = -200 instead of at the origin.
  /// </summary>
  private readonly Vector3 NAKANO_ANAL_END_POS = new Vector3(-200f, 0f, 0f);

  /// <summary>
  /// The bubble grows from zero to full size in x and y. z stays 1 so the scale never collapses in
  /// depth.
  /// </summary>
  private readonly Vector3 FUKI_START_SCALE = new Vector3(0f, 0f, 1f);

  private readonly Vector3 FUKI_END_SCALE = new Vector3(1f, 1f, 1f);

  private bool _G_AnaPermitFlag = true;
  /// <summary>
  /// While false, StartAnaAnimation ignores every request; a cut-in already playing continues.
  /// </summary>
  public bool G_AnaPermitFlag
  {
    get { return _G_AnaPermitFlag; }
    set { _G_AnaPermitFlag = value; }
  }

  /// <summary>
  /// Get set用--------------------------------------------------------
  /// </summary>
  private static RingAna _instance = null;
  /// <summary>
  /// Set in Awake, and again by Update if it is found null.
  /// </summary>
  public static RingAna Instance
  {
    get { return _instance; }
  }

  public bool NowFading
  {
    get { return G_NowFading; }
  }

  // 成功時の攻撃総ダメージ
  public static int TotalDamage;
  // 成功時の最大ヒット数
  public static int MaxHit;
  // Finish後の、技名表示背景表示フラグ
  public static bool G_NakanoDispF;
  // 解説者の解説1回表示中の判断
  public static bool G_NakanoOnceF;

  /// <summary>
  /// Cleared when a PVPKKD request is accepted. Another script must set it to true to end that
  /// cut-in's open-ended shake.
  /// </summary>
  private bool _PvpKkdAnaEndF;
  public bool G_PvpKkdAnaEnd
  {
    get { return _PvpKkdAnaEndF; }
    set { _PvpKkdAnaEndF = value; }
  }

  /// <summary>
  /// 初期化.
  /// </summary>
  private void Awake()
  {
    // Resets the static damage and hit totals and the commentator flags for each new instance, so
    // stale values from an earlier scene do not reach _GetNakanoSerif.
    _instance = this;
    TotalDamage = 0;
    MaxHit = 0;
    G_NakanoDispF = false;
    G_NakanoOnceF = false;
  }

  /// <summary>
  /// 開始時処理.
  /// </summary>
  private void Start()
  {
    G_AnaSts = ANASTS.READY;

    // とりあえず、どの角度のアナもOFFにしておく
    foreach (GameObject ana_obj in G_AnaObject)
    {
      // Every announcer starts hidden; each playback shows only its own slot.
      ana_obj.SetActive(false);
    }
  }

  /// <summary>
  /// 毎フレームの処理.
  /// </summary>
  private void Update()
  {
    // If the instance was lost, it is reclaimed and this frame skips the state machine.
    if (_instance == null)
    {
      _instance = this;
      return;
    }

    switch (G_AnaSts)
    {
      case ANASTS.READY:
        break;

      // Exactly one coroutine is started per request. NONE and CNT match no case, so none starts
      // for them.
      case ANASTS.EXEC:
        switch (G_AnaSide)
        {
          case ANASIDE.LEFT:
            StartCoroutine(AnaLMain());
            break;
          case ANASIDE.RIGHT:
            StartCoroutine(AnaRMain());
            break;
          case ANASIDE.NAKANO:
            StartCoroutine(CommentatorMain());
            break;
          case ANASIDE.PVPKKD:
            StartCoroutine(AnaPvpKkdMain());
            break;
        }
        // Moving to WAIT straight away keeps the next frame from starting the same coroutine
        // again.
        G_AnaSts = ANASTS.WAIT;
        break;
      case ANASTS.WAIT:
        break;
    }
  }

  /// <summary>
  /// 技成功時のリングアナスクリプト
  /// </summary>
  public void StartAnaAnimation(ANASIDE _ana_side)
  {
    // Requests are dropped when playback is not permitted or one is already running. NowFading is
    // set only for an accepted request.
    if (G_AnaPermitFlag)
    {
      // A request that arrives while another is queued or playing is dropped, not queued.
      if (G_AnaSts == ANASTS.READY)
      {
        G_AnaSide = _ana_side;
        G_AnaSts = ANASTS.EXEC;
        G_NowFading = true;

        // G_NakanoOnceF is set here but never cleared in this class; G_NakanoDispF is cleared when
        // CommentatorMain ends.
        if (_ana_side == ANASIDE.NAKANO)
        {
          G_NakanoDispF = true;
          G_NakanoOnceF = true;
        }

        if (_ana_side == ANASIDE.PVPKKD)
        {
          G_PvpKkdAnaEnd = false;
        }
      }
    }
  }

  /// <summary>
  /// 左側での再生
  /// </summary>
  private IEnumerator AnaLMain()
  {
    // Waits one fixed update before showing the announcer. All tweens run for 0.15 s each, and the
    // shake runs for 0.8 s.
    yield return YieldInstructionCache.WaitForFixedUpdate;

    // The slot is read from G_AnaSide on each use. That field must stay unchanged until the reset
    // at the end of this coroutine.
    G_AnaObject[(byte)G_AnaSide].SetActive(true);
    // アナセリフ設定用変数生成
    int _textLength = (int)NikuMath.GetRand(RingAnaTextList.Length, 0, true);
    //リングアナのセリフ
    G_AnaLabel[(byte)G_AnaSide].text = RingAnaTextList[_textLength];
    // 入ってくるよー↓
    yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
        _t => { G_AnaTrans[(byte)G_AnaSide].localPosition = NORVIRIX.Fade.Lerp(ANAL_START_POS, ANAL_END_POS, _t, NORVIRIX.Easing.Linear); }
        , 0.15f, false));
    // 吹き出しの拡大
    yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
        _t => { G_FukidashiTrans[(byte)G_AnaSide].localScale = NORVIRIX.Fade.Lerp(FUKI_START_SCALE, FUKI_END_SCALE, _t, NORVIRIX.Easing.Linear); }
        , 0.15f, false));

    // 上下にちょっとゆれゆれ
    yield return StartCoroutine(AnnouncerBound((int)G_AnaSide));

    // 出て行くの↓
    yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
    _t => { G_AnaTrans[(byte)G_AnaSide].localPosition = NORVIRIX.Fade.Lerp(ANAL_END_POS, ANAL_START_POS, _t, NORVIRIX.Easing.Linear); }
    , 0.15f, false));
    // 吹き出し縮小
    yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
        _t => { G_FukidashiTrans[(byte)G_AnaSide].localScale = NORVIRIX.Fade.Lerp(FUKI_END_SCALE, FUKI_START_SCALE, _t, NORVIRIX.Easing.Linear); }
        , 0.15f, false));

    // Hides the slot, then clears the side and sets READY, which lets the next request through.
    G_AnaObject[(byte)G_AnaSide].SetActive(false);
    G_NowFading = false;
    G_AnaSide = ANASIDE.NONE;
    G_AnaSts = ANASTS.READY;
  }

  /// <summary>
	/// 右側での再生
	/// </summary>
	private IEnumerator AnaRMain()
  {
    yield return YieldInstructionCache.WaitForFixedUpdate;

    G_AnaObject[(byte)G_AnaSide].SetActive(true);
    int _index = (int)NikuMath.GetRand(RingAnaTextList.Length, 0, true);
    G_AnaLabel[(byte)G_AnaSide].text = RingAnaTextList[_index];

    // 入ってくるよー↓
    yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
        _t => { G_AnaTrans[(byte)G_AnaSide].localPosition = NORVIRIX.Fade.Lerp(ANAR_START_POS, ANAR_END_POS, _t, NORVIRIX.Easing.Linear); }
        , 0.15f, false));

    // 吹き出しの拡大
    yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
        _t => { G_FukidashiTrans[(byte)G_AnaSide].localScale = NORVIRIX.Fade.Lerp(FUKI_START_SCALE, FUKI_END_SCALE, _t, NORVIRIX.Easing.Linear); }
        , 0.15f, false));

    // 上下にちょっとゆれゆれ
    yield return StartCoroutine(AnnouncerBound((int)G_AnaSide));

    // 出て行くの↓
    yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
        _t => { G_AnaTrans[(byte)G_AnaSide].localPosition = NORVIRIX.Fade.Lerp(ANAR_END_POS, ANAR_START_POS, _t, NORVIRIX.Easing.Linear); }
        , 0.15f, false));

    // 吹き出し縮小
    yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
        _t => { G_FukidashiTrans[(byte)G_AnaSide].localScale = NORVIRIX.Fade.Lerp(FUKI_END_SCALE, FUKI_START_SCALE, _t, NORVIRIX.Easing.Linear); }
        , 0.15f, false));

    G_AnaObject[(byte)G_AnaSide].SetActive(false);
    G_NowFading = false;
    G_AnaSide = ANASIDE.NONE;
    G_AnaSts = ANASTS.READY;
  }

  /// <summary>
  /// PvP対人戦火事場のクソ力用再生
  /// </summary>
  private IEnumerator AnaPvpKkdMain()
  {
    yield return YieldInstructionCache.WaitForFixedUpdate;

    // Uses the right-hand slot with a fixed line. Unlike the other playbacks, the bubble shrinks
    // before the announcer slides out, and the shake lasts until G_PvpKkdAnaEnd is set.
    int anaside = (byte)ANASIDE.RIGHT;

    G_AnaObject[anaside].SetActive(true);
    G_AnaLabel[anaside].text = RingAnaTextPvPKKD;

    // 入ってくるよー↓
    yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
        _t => { G_AnaTrans[anaside].localPosition = NORVIRIX.Fade.Lerp(ANAR_START_POS, ANAR_END_POS, _t, NORVIRIX.Easing.Linear); }
        , 0.15f, false));
    // 吹き出しの拡大
    yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
        _t => { G_FukidashiTrans[anaside].localScale = NORVIRIX.Fade.Lerp(FUKI_START_SCALE, FUKI_END_SCALE, _t, NORVIRIX.Easing.Linear); }
        , 0.15f, false));

    // 上下にちょっとゆれゆれ
    yield return StartCoroutine(AnnouncerBoundPvpKKD());

    // 吹き出し縮小
    yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
        _t => { G_FukidashiTrans[anaside].localScale = NORVIRIX.Fade.Lerp(FUKI_END_SCALE, FUKI_START_SCALE, _t, NORVIRIX.Easing.Linear); }
        , 0.15f, false));
    // 出て行くの↓
    yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
        _t => { G_AnaTrans[anaside].localPosition = NORVIRIX.Fade.Lerp(ANAR_END_POS, ANAR_START_POS, _t, NORVIRIX.Easing.Linear); }
        , 0.15f, false));

    G_AnaObject[anaside].SetActive(false);
    G_NowFading = false;
    G_AnaSide = ANASIDE.NONE;
    G_AnaSts = ANASTS.READY;
  }

  /// <summary>
  /// 解説者用処理
  /// </summary>
  private IEnumerator CommentatorMain()
  {
    yield return YieldInstructionCache.WaitForFixedUpdate;

    // The text is picked after the one fixed-update wait. TotalDamage and MaxHit set up to that
    // point are used.
    G_AnaObject[(byte)G_AnaSide].SetActive(true);

    // 解説者の場合は、ダメージに応じてセリフが違う為↓の判定を挟む
    G_AnaLabel[(byte)G_AnaSide].text = _GetNakanoSerif();

    // 入ってくるよー↓
    yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
        _t => { G_AnaTrans[(byte)G_AnaSide].localPosition = NORVIRIX.Fade.Lerp(ANAL_START_POS, NAKANO_ANAL_END_POS, _t, NORVIRIX.Easing.Linear); }
        , 0.15f, false));
    // 吹き出しの拡大
    yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
        _t => { G_FukidashiTrans[(byte)G_AnaSide].localScale = NORVIRIX.Fade.Lerp(FUKI_START_SCALE, FUKI_END_SCALE, _t, NORVIRIX.Easing.Linear); }
        , 0.15f, false));

    // 上下にちょっとゆれゆれ
    yield return StartCoroutine(AnnouncerBound((int)G_AnaSide));

    // 出て行くの↓
    yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
        _t => { G_AnaTrans[(byte)G_AnaSide].localPosition = NORVIRIX.Fade.Lerp(NAKANO_ANAL_END_POS, ANAL_START_POS, _t, NORVIRIX.Easing.Linear); }
        , 0.15f, false));
    // 吹き出し縮小
    yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
        _t => { G_FukidashiTrans[(byte)G_AnaSide].localScale = NORVIRIX.Fade.Lerp(FUKI_END_SCALE, FUKI_START_SCALE, _t, NORVIRIX.Easing.Linear); }
        , 0.15f, false));

    G_AnaObject[(byte)G_AnaSide].SetActive(false);
    G_NowFading = false;
    G_AnaSide = ANASIDE.NONE;
    G_AnaSts = ANASTS.READY;

    // Cleared only after the slot is hidden and READY is set again.
    G_NakanoDispF = false;
  }

  /// <summary>
  /// リングアナの出し入れ
  /// </summary>
  public void SetRingAnaDisp(bool _flag)
  {
    // Deactivating the object stops coroutines running on it, including a playback that has not
    // yet reached its reset steps.
    this.gameObject.SetActive(_flag);
  }

  /// <summary>
  /// アナウンサーが顔を小ゆれする
  /// </summary>
  private IEnumerator AnnouncerBound(int _side_num)
  {
    // The wave phase is kept outside the callback so it keeps advancing across calls during the
    // 0.8 s fade.
    float _anim_frame = 0f;

    yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
        _t =>
        {
          float tmpval = 0f;
          // Advances a fixed 1/60 per callback, not by real elapsed time.
          _anim_frame += 1f / 60f;

          // 細かく上下左右に激しくゆれます.
          tmpval = NikuMath.GetWaveVal(_anim_frame, 0.05f, 3f);
          // On each call the offset goes to y for values 50 and above, and to x otherwise.
          int _rand = (int)NikuMath.GetRand(100, 0, true);

          if (_rand >= 50)
          {
            // The offset is added to the current position, so the shake builds up on top of the
            // slide-in end point. The slide-out Lerp that follows overwrites the position
            // completely.
            G_AnaTrans[_side_num].localPosition = new Vector3(
              G_AnaTrans[_side_num].localPosition.x,
              G_AnaTrans[_side_num].localPosition.y + tmpval,
              G_AnaTrans[_side_num].localPosition.z);
          }
          else
          {
            G_AnaTrans[_side_num].localPosition = new Vector3(
              G_AnaTrans[_side_num].localPosition.x + tmpval,
              G_AnaTrans[_side_num].localPosition.y,
              G_AnaTrans[_side_num].localPosition.z);
          }
        }, 0.8f, false));
  }

  /// <summary>
  /// アナウンサーが顔を小ゆれする
  /// </summary>
  private IEnumerator AnnouncerBoundPvpKKD()
  {
    // Always works on the RIGHT slot, matching AnaPvpKkdMain.
    float _anim_frame = 0f;
    int _side_num = (byte)ANASIDE.RIGHT;
    // Shakes once per fixed update for as long as the end flag stays false, with no time limit.
    while (!G_PvpKkdAnaEnd)
    {
      float tmpval = 0f;
      _anim_frame += 1f / 60f;

      // 細かく上下左右に激しくゆれます.
      tmpval = NikuMath.GetWaveVal(_anim_frame, 0.05f, 3f);
      int _rand = (int)NikuMath.GetRand(100, 0, true);

      if (_rand >= 50)
      {
        G_AnaTrans[_side_num].localPosition = new Vector3(
          G_AnaTrans[_side_num].localPosition.x,
          G_AnaTrans[_side_num].localPosition.y + tmpval,
          G_AnaTrans[_side_num].localPosition.z);
      }
      else
      {
        G_AnaTrans[_side_num].localPosition = new Vector3(
          G_AnaTrans[_side_num].localPosition.x + tmpval,
          G_AnaTrans[_side_num].localPosition.y,
          G_AnaTrans[_side_num].localPosition.z);
      }
      // Each loop waits one fixed update before checking the flag again.
      yield return YieldInstructionCache.WaitForFixedUpdate;
    }
    // After the flag is set, shakes for another 0.2 s. The phase continues from where the loop
    // left off.
    yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
      _t =>
      {
        float tmpval = 0f;
        _anim_frame += 1f / 60f;

        // 細かく上下左右に激しくゆれます.
        tmpval = NikuMath.GetWaveVal(_anim_frame, 0.05f, 3f);
        int _rand = (int)NikuMath.GetRand(100, 0, true);

        if (_rand >= 50)
        {
          G_AnaTrans[_side_num].localPosition = new Vector3(
            G_AnaTrans[_side_num].localPosition.x,
            G_AnaTrans[_side_num].localPosition.y + tmpval,
            G_AnaTrans[_side_num].localPosition.z);
        }
        else
        {
          G_AnaTrans[_side_num].localPosition = new Vector3(
            G_AnaTrans[_side_num].localPosition.x + tmpval,
            G_AnaTrans[_side_num].localPosition.y,
            G_AnaTrans[_side_num].localPosition.z);
        }
      }, 0.2f, false));
  }

  /// <summary>
  /// 解説者セリフ生成
  /// </summary>
  private static string _GetNakanoSerif()
  {
    if (MaxHit >= 8 && MaxHit <= 11)
    {
      return String.Format(NakanoTextList[0], TotalDamage);
    }
    else if (MaxHit >= 12 && MaxHit <= 16)
    {
      return String.Format(NakanoTextList[1], TotalDamage);
    }
    else if (MaxHit >= 17)
    {
      return String.Format(NakanoTextList[2], TotalDamage);
    }
    // Below 8 hits the commentator bubble shows no text.
    return string.Empty;
  }
}
