/*
 * Plays an effect that grows out of onaraBase and then fades. SetScale must run first to set the
 * collapsed and full scales. Blow then starts the forward animation of the required
 * AbstractAnimatedObject on the same GameObject and tweens the base to full size. Fade fades the
 * sprite while swelling the base further, and both return a Coroutine the caller can yield on. The
 * particles restart on enable and stop on disable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Beltelio.Scene;

[RequireComponent(typeof(AbstractAnimatedObject))]
public class Combo_6601 : BaseScript {

  #region Privates

  private const float BlowTime = 0.3f;
  private const float FadeTime = 0.6f;

  [SerializeField]
  private UISprite onaraSprite;

  [SerializeField]
  private GameObject onaraBase;

  [SerializeField]
  private ParticleSystem onaraParticle;

  private Vector3 minScale;
  private Vector3 maxScale;

  #endregion

  #region Properties

  private AbstractAnimatedObject aao
  {
    // Looked up on every access rather than cached, and RequireComponent keeps the component
    // present.
    get { return gameObject.GetComponent <AbstractAnimatedObject>(); }
  }

  #endregion

  #region Mono

  public override void OnEnable()
  {
    base.OnEnable();
    // Clearing before Play makes the particles start from empty each time the object is enabled.
    onaraParticle.Clear();
    onaraParticle.Play();
  }
  public override void OnDisable()
  {
    base.OnDisable();
    onaraParticle.Stop();
    onaraParticle.Clear();
  }

  #endregion

  #region Publics

  public void SetScale(float scale)
  {
    // The base collapses to zero in X and Y while Z stays 1, and a scale of 2 gives a full size of
    // (2, 2, 1).
    minScale = new Vector3(0f, 0f, 1f);
    maxScale = new Vector3(scale, scale, 1f);
    onaraBase.transform.localScale = minScale;
  }

  public Coroutine Blow()
  {
    aao.AnimateForward();
    return StartCoroutine(Blow_Inner());
  }
  IEnumerator Blow_Inner()
  {
    // Tweens the base to maxScale over 0.3 s with a quadratic ease-out, and finishes when that
    // tween completes.
    yield return StartCoroutine
    (
      HOTween.To
      (
        onaraBase.transform,
        BlowTime,
        new TweenParms()
        .Prop("localScale", maxScale)
        .Ease(EaseType.EaseOutQuad)
      ).WaitForCompletion()
    );
  }

  public Coroutine Fade()
  {
    return StartCoroutine(Fade_Inner());
  }
  IEnumerator Fade_Inner()
  {
    var coList = new List<Coroutine>();

    coList.Add(StartCoroutine
    (
      HOTween.To
      (
        onaraSprite,
        FadeTime,
        new TweenParms()
        .Prop("alpha", 0f)
        .Ease(EaseType.EaseOutQuad)
      ).WaitForCompletion()
    ));
    // This tween runs alongside the alpha tween for the same 0.6 s and grows the base to 1.2 times
    // full size, so a scale of 2 reaches 2.4.
    coList.Add(StartCoroutine
    (
      HOTween.To
      (
        onaraBase.transform,
        FadeTime,
        new TweenParms()
        .Prop("localScale", maxScale * 1.2f)
        .Ease(EaseType.EaseOutQuad)
      ).WaitForCompletion()
    ));
    yield return this.WaitForCoroutineGroup(coList);
  }

  #endregion
}
