/*
 * Drives one bomb that is dropped onto the ring. SetDropBomb places it at a hand offset taken from
 * the SuicideBomb constants and scales it by rank. It then starts a short arcing drop and a
 * repeating pulse together. When the drop lands, the shadow turns on and IsPlaying and
 * HighPriority are cleared. ExplordBomb and ResetBomb park the bomb off-screen and hide it, and
 * clearing IsActive ends the pulse loop.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// リング上に落とす爆弾
/// </summary>
public class RingBomb : MonoBehaviour
{
  public class RingBombConst
  {
    /// <summary>
    /// The off-screen parking spot used whenever the bomb is reset.
    /// </summary>
    public static readonly Vector3 BombDefPos = new Vector3(0,1500, 0);
    public const int BombRank = 1;
    public const float BombDropTime = 0.08f;
    public const float BombDropHeight = 24f;
  }

  [SerializeField]
  private UIPanel MyPanel;

  [SerializeField]
  private Transform MyTransform;

  [SerializeField]
  private GameObject MyGameObject;

  [SerializeField]
  private Transform BaseTrans;

  [SerializeField]
  private Transform BombTrans;

  [SerializeField]
  private UISprite ShadowSprite;

  /// <summary>
  /// アクティブフラグ
  /// </summary>
  public bool IsActive
  {
    get; private set;
  }

  /// <summary>
  /// 演出中フラグ
  /// </summary>
  public bool IsPlaying
  {
    get; private set;
  }

  /// <summary>
  /// 位置
  /// </summary>
  public Vector2 Position
  {
    get { return MyTransform.localPosition; }
  }


  /// <summary>
  /// ランク
  /// </summary>
  public int HitRank
  {
    get; private set;
  }

  /// <summary>
  /// ダメージ
  /// </summary>
  public int HitDamage
  {
    get; private set;
  }

  /// <summary>
  /// 優先度
  /// </summary>
  public bool HighPriority
  {
    get; set;
  }

  /// <summary>
  /// 起動時処理
  /// </summary>
  private void Awake()
  {
    this.ResetBomb();
  }
  /// <summary>
  /// リセット処理
  /// </summary>
  public void ResetBomb()
  {
    this.IsActive = false;
    this.IsPlaying = false;
    this.HighPriority = false;
    this.HitRank = RingBombConst.BombRank;
    ShadowSprite.enabled = false;
    this.MyTransform.localPosition = RingBombConst.BombDefPos;
    this.MyTransform.localScale = Vector3.one;
    this.MyGameObject.SetActive(false);
  }

  public void SetPriority(int _depth)
  {
    // Depth 5, for example, gives render queue 3105 and panel depth 105.
    MyPanel.startingRenderQueue = 3100 + _depth;
    MyPanel.depth = 100 + _depth;
  }

  public void ShadowOn()
  {
    ShadowSprite.enabled = true;
  }

  public void ShadowOff()
  {
    ShadowSprite.enabled = false;
  }

  public void SetDropBomb(Vector2 _pos, float _scale, int _rank, int _damage)
  {
    // Starts at the hand offset scaled with the thrower's scale and lands 18 units below the given
    // position.
    Vector3 _from = (Vector3)_pos + SuicideBomb.SuicideBombConst.HandOffset * _scale;
    Vector3 _to = (Vector3)_pos + Vector3.up * -18f;
    // _rank is 1-based, so it must be at least 1 and no larger than the length of BombScale.
    float _realscale = 0.392f * SuicideBomb.SuicideBombConst.BombScale[_rank - 1];
    this.MyGameObject.SetActive(true);
    this.MyTransform.localPosition = _from;
    this.MyTransform.localScale = new Vector3(_realscale, _realscale, 1);
    this.HitRank = _rank;
    this.HitDamage = _damage;
    ShadowSprite.enabled = false;
    this.IsActive = true;
    this.IsPlaying = true;
    this.HighPriority = true;
    StartCoroutine(this._UpdateBombBounce());
    StartCoroutine(this._DropItemCoroutine(_from, _to, _scale));
  }

  /// <summary>
  /// 爆弾の落下時演出
  /// </summary>
  /// <param name="_startPos">開始位置</param>
  /// <param name="_endPos">終了位置</param>
  /// <param name="_scale">スケール</param>
  private IEnumerator _DropItemCoroutine(Vector3 _startPos, Vector3 _endPos, float _scale)
  {
    yield return YieldInstructionCache.WaitForFixedUpdate;
    yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
          _t => {
            // Straight-line motion plus a vertical offset from LerpWave between 0 and a peak of 24
            // × (scale / 0.56). Scale 0.56 gives 24, and scale 0.28 gives 12, over 0.08 s.
            this.MyTransform.localPosition = NORVIRIX.Fade.Lerp(_startPos, _endPos, _t, NORVIRIX.Easing.Linear) +
            Vector3.up * NikuMath.LerpWave(0f, RingBombConst.BombDropHeight*(_scale/ 0.56f), _t, NikuMath.EASINGWAVE.SinWave); }
          , RingBombConst.BombDropTime, false));
    ShadowOn();
    this.IsPlaying = false;
    this.HighPriority = false;
    yield break;
  }

  /// <summary>
  /// 爆弾の爆発処理
  /// </summary>
  public void ExplordBomb()
  {
    this.ResetBomb();
  }

  /// <summary>
  /// 爆弾の拡大縮小演出
  /// </summary>
  private IEnumerator _UpdateBombBounce()
  {
    float tmpWait = SuicideBomb.SuicideBombConst.BoundWait[0];
    int tmpCount = SuicideBomb.SuicideBombConst.BoundCount[0];
    // Always uses entry 0 of the bound tables, whatever the rank. IsActive is read only at the
    // start of each wait-then-pulse cycle.
    while (this.IsActive)
    {
      yield return this.WaitForFixedSeconds(tmpWait);
      float tmpScale = SuicideBomb.SuicideBombConst.BoundScale[0];
      float tmpFrame = SuicideBomb.SuicideBombConst.BoundFrame[0];
      for (int ii = 0; ii < tmpCount; ii++)
      {
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
          _t => {
            float tmpval = NikuMath.LerpWave(1f, 1f + tmpScale, _t, NikuMath.EASINGWAVE.QuadWave);
            BombTrans.localScale = new Vector3(tmpval, tmpval, 1f); },
        tmpFrame, false));
        // Each pulse in a cycle has half the previous size change and 0.6 of its duration. For
        // example, 0.2 over 0.1 s is followed by 0.1 over 0.06 s and then 0.05 over 0.036 s.
        tmpScale *= 0.5f;
        tmpFrame *= 0.6f;
      }
    }
  }
}
