/*
 * Plays a friend helper's punch effect by rewinding three NGUI tweens to factor 0 and playing them
 * forward. The punch base stays hidden for one frame before it is shown. Awake hides the whole
 * object, and every later enable runs Setup again, so the effect replays from the start each time
 * the object is turned on.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// フレンド助っ人のパンチ演出
/// </summary>
public class FriendAttackPunch : MonoBehaviour
{
  /// <summary>
  /// パンチの土台
  /// </summary>
  [SerializeField] private TweenScale punchEffect;
  /// <summary>
  /// 手とブラシ
  /// </summary>
  [SerializeField] private TweenAlpha knuckle;
  /// <summary>
  /// 衝撃の箇所
  /// </summary>
  [SerializeField] private TweenAlpha impactEffect;

  // 白く光らせている箇所は処理side側から色を戻す必要があるので、プロパティを個別に操作できるようにしておく
  [SerializeField] private UISprite knuckleAlpha;
  [SerializeField] private UISprite impactEffectAlpha;

  public void Awake()
  {
    gameObject.SetActive(false);
  }

  /// <summary>
  /// 初期化
  /// </summary>
  public void OnEnable()
  {
    Setup();
  }

  /// <summary>
  /// 生成時に一回だけ呼び出してください
  /// </summary>
  public void Setup()
  {
    //初回フレームは画像が大きく写ってしまうので、リセットするだけして1フレーム後に見えるようにする
    punchEffect.gameObject.SetActive(false);
    //各アニメーションをリセットして再生状態に
    punchEffect.tweenFactor = 0f;
    punchEffect.PlayForward();

    knuckleAlpha.alpha = 1;
    knuckle.tweenFactor = 0f;
    knuckle.PlayForward();

    impactEffectAlpha.alpha = 1;
    impactEffect.tweenFactor = 0f;
    impactEffect.PlayForward();

    // This coroutine runs on this component, so the object has to be active here; after its
    // one-frame wait it switches the punch base back on.
    StartCoroutine(CoPlayAnimation());
  }

  /// <summary>
  /// アニメーションを再生
  /// </summary>
  /// <returns></returns>
  private IEnumerator CoPlayAnimation()
  {
    //初回フレームは画像が大きく写ってしまうので、一回フレームを待って画像が見えるようにする
    yield return null;
    punchEffect.gameObject.SetActive(true);
  }
}
