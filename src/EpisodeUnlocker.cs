/*
 * Plays an unlock animation on one page of a page container. It blocks input with a shield, hides
 * the target page, waits half a second, then centers the scroll view on the page and waits until
 * centering ends. A copy of the page is laid over the original, tinted white through a shader and
 * faded in along the curve of the unlock effect's alpha tween. Once the copy is fully opaque the
 * original is shown again. The copy and the effect are then destroyed, the shield is lifted and
 * onComplete runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Beltelio;
using Beltelio.Scene;
using UnityEngine;

public class EpisodeUnlocker : BaseScript {
  [SerializeField]
  private UICenterOnChild centerOnChild;
  [SerializeField]
  private PageContainer pageContainer;
  [SerializeField]
  private GameObject unlockEffect;

  private float defaultSpringStrength;
  /// <summary>
  /// Set true before centering starts and cleared by HandleOnFinished; the coroutine checks it once
  /// per frame.
  /// </summary>
  private bool isCentering;
  private UIScrollView scrollView;

  public override void Awake() {
    base.Awake();

    scrollView = centerOnChild.GetComponentInParent<UIScrollView>();
  }

  public void UnlockEpisode(int episodePageIndex, Action onComplete = null) {
    StartCoroutine(UnlockAnimation(episodePageIndex, onComplete));
  }

  private IEnumerator UnlockAnimation(int episodePageIndex, Action onComplete) {
    Singleton<ShieldManager>.Instance.ShowClearSuperShield();
    isCentering = true;
    var targetTransform = pageContainer.pageList[episodePageIndex].transform;
    var targetObject = targetTransform.gameObject;
    targetObject.SetActive(false);
    yield return new WaitForSeconds(0.5f);
    // The handler is attached just before CenterOn, so this centering's finished callback ends the
    // wait. HandleOnFinished detaches itself, so later centerings leave the flag alone.
    centerOnChild.onFinished += HandleOnFinished;
    centerOnChild.CenterOn(targetTransform);
    while (isCentering) yield return null;

    // The copy gets the target's parent, local position and local scale, so it sits exactly on top
    // of it.
    var cloneTargetTransform = Instantiate(targetObject, targetTransform.position, Quaternion.identity) as GameObject;
    cloneTargetTransform.transform.SetParent(targetTransform.parent);
    cloneTargetTransform.transform.localPosition = targetTransform.localPosition;
    cloneTargetTransform.transform.localScale = targetTransform.localScale;
    cloneTargetTransform.SetActive(true);

    var unlockEffectObject = NGUITools.AddChild(gameObject, unlockEffect);
    var unlockTweenAlpha = unlockEffectObject.GetComponentInChildren<TweenAlpha>();

    var cloneEpisodeBanner = cloneTargetTransform.GetComponentInChildren<UITexture>();
    // When the copy has no UITexture there is no fade, and the effect is removed straight away.
    if (cloneEpisodeBanner != null) {
      cloneEpisodeBanner.depth += 1;
      cloneEpisodeBanner.shader = Shader.Find("Unlit/Transparent Colored - White");
      cloneEpisodeBanner.color = Color.white;
      cloneEpisodeBanner.alpha = 0;
      var tweenCompletion = StartCoroutine(HOTween.To(cloneEpisodeBanner, 0.7f,
          new TweenParms().Prop("alpha", 1).Ease(unlockTweenAlpha.animationCurve).OnUpdate(() => {
        // The hidden original is turned back on as soon as the copy reaches full alpha, so the
        // page is already visible underneath when the copy is destroyed.
        if (!targetObject.activeSelf && cloneEpisodeBanner.alpha >= 1) targetObject.SetActive(true);
      })).WaitForCompletion());
      yield return tweenCompletion;
      Destroy(cloneTargetTransform);
    }

    Destroy(unlockEffectObject);
    Singleton<ShieldManager>.Instance.HideClearSuperShield();
    if (onComplete != null) onComplete();
  }

  private void HandleOnFinished() {
    isCentering = false;
    centerOnChild.onFinished -= HandleOnFinished;
  }
}
