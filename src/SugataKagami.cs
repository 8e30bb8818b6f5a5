/*
 * Runs a mirror effect that copies a character. SetCopyTarget gives the character to the body
 * double, sizes the mirror and the double from its scale and hides the copy. MirrorAppear grows
 * the mirror from zero, and ReflectTarget flashes it twice and fades the copy in. Hits place
 * pooled cracks at random angles, and ProgressMirrorCrack moves to the next numbered cracked
 * sprite. StartMirrorShake and StopMirrorShake share the isShaking flag that keeps the shake loop
 * running, and Scatter and StopScatter control the crack particles.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Beltelio.Scene;
using NORVIRIX;

public class SugataKagami : BaseScript
{
  [SerializeField] Transform mirrorBase = null;
  /// <summary>
  /// The phase starts at 1, so with 4 the sprite changes only to phase 2 and then phase 3.
  /// </summary>
  [SerializeField] int mirrorCrackPhaseNumber = 4;
  [SerializeField] UISprite mirror = null;
  [SerializeField] UISpriteAnimation mirrorFlash = null;
  [SerializeField] Transform bodyDoubleBase = null;
  [SerializeField] CommonBodyDouble bodyDouble = null;
  [SerializeField] string mirrorPrefix = "Mirror_";
  [SerializeField] SimpleObjectPool smallCrackPool = null;
  [SerializeField] ParticleSystem crackParticles = null;
  int mirrorCrackPhase = 1;
  bool isShaking = false;
  float shakeStrength = 0f;

  public override void Init()
  {
    base.Init();

    this.mirrorCrackPhase = 1;
    this.isShaking = false;
    this.shakeStrength = 0f;

    this.mirrorFlash.gameObject.SetActive(false);
    this.crackParticles.Stop();
    this.crackParticles.Clear();
    this.crackParticles.gameObject.SetActive(false);

    this.transform.localScale = Vector3.zero;
    // A copy target already set keeps the mirror base size SetCopyTarget chose across re-initialisation.
    this.mirrorBase.localScale = Vector3.one * (this.bodyDouble.OriginalBody != null && this.bodyDouble.OriginalBody.chrScale > 1f ? 1.5f : 1f);
  }

  public void SetCopyTarget(ChrStatus _copyTarget)
  {
    this.bodyDouble.OriginalBody = _copyTarget;

    // A character larger than scale 1 gets a 1.5 mirror, while the double takes the exact
    // character scale: scale 2 gives a 1.5 mirror and a 2 double.
    this.mirrorBase.localScale = _copyTarget.chrScale > 1f ? Vector3.one * 1.5f : Vector3.one;
    this.bodyDoubleBase.localScale = Vector3.one * _copyTarget.chrScale;
    this.bodyDouble.Copy(400);
    this.bodyDouble.ChangeAlpha(0f);
  }

  public void CopyTarget() => this.bodyDouble.Copy(400);

  public void ShowHitCrack(Vector3 _pos)
  {
    GameObject crack = this.smallCrackPool.GetObject();
    crack.transform.Identify();
    crack.transform.localPosition = _pos;
    crack.transform.localRotation = Quaternion.AngleAxis(Random.Range(0f, 360f), Vector3.forward);
  }

  public void ProgressMirrorCrack()
  {
    // The counter keeps rising past the last phase, so later calls do nothing until Init sets it
    // back to 1.
    if (++this.mirrorCrackPhase >= this.mirrorCrackPhaseNumber) return;

    // The phase is padded to three digits, so phase 2 with the default prefix gives Mirror_002.
    this.mirror.spriteName = string.Format(mirrorPrefix + "{0:000}", this.mirrorCrackPhase);
  }

  public Coroutine MirrorAppear() => StartCoroutine(MirrorAppear_Inner());

  IEnumerator MirrorAppear_Inner()
  {
    yield return YieldInstructionCache.WaitForFixedUpdate;

    yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
    {
      this.transform.localScale = NikuEase.Lerp(Vector3.zero, Vector3.one, _t, NikuEase.EASING.QuadOut);
    }, 0.5f));
  }

  public Coroutine ReflectTarget() => StartCoroutine(ReflectTarget_Inner());

  IEnumerator ReflectTarget_Inner()
  {
    yield return YieldInstructionCache.WaitForEndOfFrame;

    this.mirrorFlash.gameObject.SetActive(true);
    this.mirrorFlash.Reset();
    // Each Reset restarts the flash; the two 0.2 s waits space the plays before the copy fades in
    // over 0.4 s.
    yield return this.WaitForFixedSeconds(0.2f);

    // 演出前に消したいので、 2 回再生を指定
    this.mirrorFlash.Reset();
    yield return this.WaitForFixedSeconds(0.2f);

    yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
    {
      this.bodyDouble.ChangeAlpha(NikuEase.Lerp(0f, 1f, _t, NikuEase.EASING.Linear));
    }, 0.4f));
  }

  public void StartMirrorShake(float _shake = 8f)
  {
    this.shakeStrength = _shake;

    // A second call while shaking only changes the strength. The running loop reads shakeStrength
    // on every step, so no second loop starts.
    if (!this.isShaking)
    {
      this.isShaking = true;

      StartCoroutine(MirrorShake());
    }
  }

  IEnumerator MirrorShake()
  {
    float elapsed = 0f;
    // The position captured here is restored when the loop ends, so any move made to the mirror
    // during the shake is undone.
    Vector3 pivotPos = this.transform.localPosition;

    while (this.isShaking)
    {
      // elapsed / 0.1 runs from 0 to 1 over each 0.1 s cycle, and the X offset is taken between
      // minus and plus the strength.
      this.transform.localPosition = pivotPos + Vector3.right * NikuEase.LerpWave(-this.shakeStrength, this.shakeStrength, elapsed / 0.1f, NikuEase.EASINGWAVE.LinearWave);

      yield return YieldInstructionCache.WaitForFixedUpdate;

      elapsed += Time.fixedDeltaTime;

      // Keeps the remainder when wrapping, so 0.12 becomes 0.02 and the cycle keeps its phase.
      if(elapsed > 0.1f) elapsed -= 0.1f; 
    }

    this.transform.localPosition = pivotPos;
  }

  public Coroutine StopMirrorShake() => StartCoroutine(StopMirrorShake_Inner());

  IEnumerator StopMirrorShake_Inner()
  {
    // The loop sees the cleared flag at its next check, which follows its current fixed-step wait.
    this.isShaking = false;
    yield return YieldInstructionCache.WaitForFixedUpdate;
  }

  public void Scatter()
  {
    this.crackParticles.gameObject.SetActive(true);
    this.crackParticles.Play();
  }

  public void StopScatter() => this.crackParticles.Stop();
}
