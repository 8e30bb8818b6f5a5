/*
 * Plays the bronze rank-up capsule sequence. The bronze capsule opens into a silver one, the
 * silver opens into a gold one, and then the silver capsule halves are used to reveal the hero.
 * PlayAnimationExec chains the inherited steps with the two PlayCapsuleOpenAnimation calls and
 * fixed waits, and keeps isPlaying true throughout. PlayCapsulAnimation is overridden to split a
 * capsule's two halves apart, and InitAnimation also hides the silver parts. SkipAnimation is
 * empty, so a skip request leaves the sequence running.
 */
using System.Collections;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Beltelio;

/// <summary>
/// 銅ランク昇格演出専用のスクリプト
/// シルバーカプセルが追加で呼ばれるため、別スクリプトとして作っています
/// </summary>
public class GachaResultSecondBronzeRankUp : GachaResultSecondRankUp
{
  /// <summary>
  /// シルバーカプセルのベースパーツ
  /// </summary>
  [SerializeField]
  private ColorObject capsuleSilverBase;
  /// <summary>
  /// シルバーカプセルのカバーパーツ
  /// </summary>
  [SerializeField]
  private ColorObject capsuleSilverCover;

  [SerializeField]
  private GameObject capsuleSilverObj;

  /// <summary>
  /// カプセルの初期化
  /// </summary>
  public override void InitAnimation()
  {
    base.InitAnimation();

    capsuleSilverBase.gameObject.SetActive(false);
    capsuleSilverCover.gameObject.SetActive(false);

    capsuleSilverObj.gameObject.SetActive(false);
    // The silver parts and silver capsule start hidden and stopped; PlayAnimationExec brings them
    // in later.
    capsuleSilverObj.GetComponent<Animation>().Stop();
  }

  /// <summary>
  /// カプセルアニメーション再生
  /// </summary>
  /// <param name="baseObj"></param>
  /// <param name="coverObj"></param>
  /// <returns></returns>
  public override IEnumerator PlayCapsulAnimation(GameObject baseObj, GameObject coverObj)
  {
    Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_91);
    // Splits the halves in two moves: base to y -180 and cover to y +180 in 0.1 s, then on to ±210
    // in 0.15 s. The final 0.2 s wait outlasts the second tween, so a caller that yields waits
    // about 0.3 s in all.
    HOTween.To(baseObj.transform, 0.1f,
      new TweenParms().Prop(TWEEN_LOCAL_POSITION_KEY, new Vector3(0f, -180f, 0f)).Ease(EaseType.EaseOutQuad)
    );
    HOTween.To(coverObj.transform, 0.1f,
      new TweenParms().Prop(TWEEN_LOCAL_POSITION_KEY, new Vector3(0f, 180f, 0f)).Ease(EaseType.EaseOutQuad)
    );
    yield return new WaitForSeconds(0.1f);
    HOTween.To(baseObj.transform, 0.15f,
      new TweenParms().Prop(TWEEN_LOCAL_POSITION_KEY, new Vector3(0f, -210f, 0f)).Ease(EaseType.EaseOutQuad)
    );
    HOTween.To(coverObj.transform, 0.15f,
      new TweenParms().Prop(TWEEN_LOCAL_POSITION_KEY, new Vector3(0f, 210f, 0f)).Ease(EaseType.EaseOutQuad)
    );
    yield return new WaitForSeconds(0.2f);
  }

  /// <summary>
  /// Turns one capsule view into the next. A white shield covers the screen for 0.001 s while
  /// currentViewObj is swapped for nextViewObj. The given halves are then shown at full alpha,
  /// split and faded out over 0.2 s, and the background glow light fades over 0.6 s before SE_109
  /// plays.
  /// </summary>
  private IEnumerator PlayCapsuleOpenAnimation(GameObject currentViewObj, GameObject nextViewObj, ColorObject baseObj, ColorObject coverObj)
  {
    Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_91);

    //カプセルの点滅
    capsuleEdgeLight.SetActive(false);
    glowCapsuleEdge.gameObject.SetActive(false);
    glowCapsuleBG.gameObject.SetActive(false);

    whiteShield.gameObject.SetActive(true);
    whiteShield.ChangeAlpha(1f, 0.001f);
    yield return new WaitForSeconds(0.001f);

    currentViewObj.gameObject.SetActive(false);
    nextViewObj.gameObject.SetActive(true);
    whiteShield.ChangeAlpha(0f, 0.1f);
    baseObj.gameObject.SetActive(true);
    coverObj.gameObject.SetActive(true);
    coverObj.ChangeAlpha(1f, 0.01f);
    baseObj.ChangeAlpha(1f, 0.01f);

    //銀箱を出すのでAnimationで方向を変更する
    nextViewObj.GetComponent<Animation>().Sample();
    nextViewObj.GetComponent<Animation>().Play("CapsuleOpenAnimation");
    yield return StartCoroutine(PlayCapsulAnimation(baseObj.gameObject, coverObj.gameObject));

    capsuleShineEffect.SetActive(true);
    coverObj.ChangeAlpha(0f, 0.2f);
    baseObj.ChangeAlpha(0f, 0.2f);
    yield return new WaitForSeconds(0.1f);

    glowCapsuleBGLight.ChangeAlpha(0f, 0.6f);
    // Only 0.5 s of waiting follows the 0.6 s glow fade, so SE_109 plays just before that fade
    // ends.
    yield return new WaitForSeconds(0.5f);

    Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_109, 2.0f);
    capsuleShineEffect.SetActive(false);
  }


  /// <summary>
  /// 銅ランク以降は複数回処理を受け付けるため
  /// 開いた後の箱と、開演出を再生しながら次の箱を開く処理の2種類を行えるように切り替え
  /// </summary>
  /// <returns></returns>
  public override IEnumerator PlayAnimationExec()
  {
    isPlaying = true;

    //銅の演出を再生
    yield return StartCoroutine(PlayCapusuleUnderAnimation());
    yield return new WaitForSeconds(0.2f);

    //開演出前の箱を開いて表示する
    yield return StartCoroutine(WarmUpCapsuleAnimation(capsuleNormal));
    yield return new WaitForSeconds(0.05f);

    //銅ランクカプセルの箱を開いて、銀ランクの箱を表示する
    yield return StartCoroutine(PlayCapsuleOpenAnimation(capsuleNormal, capsuleSilverObj,
      capsuleNormalBase, capsuleNormalCover));
    yield return new WaitForSeconds(0.1f);

    //グローは見えなくなるまで再生しない
    PlayGlowAnimation();
    yield return new WaitForSeconds(0.1f);

    //演出の中真ん中に光が発生して消える
    yield return StartCoroutine(PlayCapsuleLightAnimation());
    yield return new WaitForSeconds(0.5f);

    //次の開演出前の箱を開いて表示する
    yield return StartCoroutine(WarmUpCapsuleAnimation(capsuleSilverObj));
    yield return new WaitForSeconds(0.05f);

    //銀カプセルの箱を開いて、金ランクの箱を表示する
    yield return StartCoroutine(PlayCapsuleOpenAnimation(capsuleSilverObj, capsuleGold,
      capsuleSilverBase, capsuleSilverCover));
    yield return new WaitForSeconds(0.4f);

    // The gold capsule shakes through ShakeLoop while its open clip plays; the loop below checks
    // once per frame until the clip stops.
    capsuleGoldShake.ShakeLoop(3f, 0.03f);
    capsuleGold.GetComponent<Animation>().Play("CapsuleGoldOpenAnimation");
    while (capsuleGold.GetComponent<Animation>().isPlaying)
    {
      yield return YieldInstructionCache.WaitForEndOfFrame;
    }

    //次の箱を銀の箱に切り替えて演出を継続する
    capsuleGold.SetActive(false);
    capsuleSilverBase.gameObject.SetActive(true);
    capsuleSilverCover.gameObject.SetActive(true);

    //UIなどに見せていた銀箱を奥に下げて、銀カプセルの演出を表示する
    capsuleCharaBack.SetActive(true);

    //カプセルの開演出を新規に書く
    StartCoroutine(PlayCapsulAnimation(capsuleSilverBase.gameObject, capsuleSilverCover.gameObject));

    //銀演出の本体部分の処理を開始する
    capsuleCharaBack.SetActive(false);
    // The split started above is not yielded, so the front character and back light appear while
    // the halves are still moving apart.
    capsuleCharaFront.SetActive(true);

    //レアリティの背景の光の演出
    backLight.SetActive(true);
    // The back light grows to five times unit scale over 0.2 s; the white shield starts fading in
    // 0.1 s into that growth.
    HOTween.To(backLight.transform, 0.2f,
      new TweenParms().Prop(TWEEN_LOCAL_SCALE_KEY, Vector3.one * 5).Ease(EaseType.Linear)
    );
    yield return new WaitForSeconds(0.1f);

    whiteShield.gameObject.SetActive(true);
    whiteShield.ChangeAlpha(1f, 0.1f);
    yield return new WaitForSeconds(0.6f);

    // The capsule-stage objects are hidden while the shield is fully white, 0.6 s after it began
    // fading in.
    rarity.SetActive(false);
    capsuleCharaFront.SetActive(false);
    capsuleBase.SetActive(false);
    capsuleCover.SetActive(false);
    backLight.SetActive(false);

    // The shield fades out over 0.4 s, but the hero animation starts after 0.3 s, under the last
    // of the white.
    whiteShield.ChangeAlpha(0f, 0.4f);
    yield return new WaitForSeconds(0.3f);

    yield return StartCoroutine(PlayHeroAnimation());
    yield return new WaitForSeconds(0.1f);

    whiteShield.gameObject.SetActive(false);
    getHero.Shake(20);
    lineEffect.SetActive(true);

    Singleton<SoundManagerUI>.Instance.PlaySE(_soundEffect);
    gradeEffect.SetActive(true);
    yield return new WaitForSeconds(0.2f);

    heroNamePanel.gameObject.SetActive(true);

    HOTween.To(heroNameAnim.gameObject.transform, 0.1f,
      new TweenParms().Prop(TWEEN_LOCAL_SCALE_KEY, Vector3.one).Ease(EaseType.EaseOutBack)
    );
    heroNameAnim.Shake(20);
    yield return new WaitForSeconds(0.3f);

    rarity.SetActive(true);
    isPlaying = false;
  }

  /// <summary>
  /// オーバーライドなのでスキップはしない
  /// </summary>
  public override void SkipAnimation()
  {
  }
}
