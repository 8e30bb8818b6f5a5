/*
 * Runs the first gacha result capsule animation and times a sound effect against it with a HOTween
 * Sequence. PlayAnimationExec keeps isPlaying true while the capsule's Animation runs.
 * SkipAnimation cancels the coroutine and the sequence, rewinds the clip and hides everything.
 * OnEnable starts playback by itself only when BaseScene.isLoaded is false; otherwise nothing
 * plays until InitAnimation and PlayAnimation are called.
 */
using System.Collections;
using UnityEngine;
using Holoville.HOTween;
using Beltelio;

public class GachaResultFirst : Beltelio.Scene.BaseScript
{
  [SerializeField]
  private GameObject capsule;

  private Animation _capsuleAnimation;

  /// <summary>
  /// SEを再生するシークエンス
  /// </summary>
  private Sequence soundsequence;

  [SerializeField]
  private float soundTime = 0.95f;

  public bool isPlaying
  {
    get;
    private set;
  }

  /// <summary>
  /// The capsule's Animation is fetched on first access and cached in _capsuleAnimation.
  /// </summary>
  private Animation capsuleAnimation
  {
    get
    {
      if (_capsuleAnimation == null)
      {
        _capsuleAnimation = capsule.GetComponent<Animation>();
      }
      return _capsuleAnimation;
    }
  }

  public override void OnEnable()
  {
    base.OnEnable();

    if (!BaseScene.isLoaded)
    {
      InitAnimation();
      PlayAnimation();
    }
  }

  public void InitAnimation()
  {
    capsuleAnimation.Play();
    capsule.gameObject.SetActive(false);
  }

  public void PlayAnimation()
  {
    StartCoroutine(PlayAnimationExec());
  }

  public void SkipAnimation()
  {
    StopAllCoroutines();
    //残っている場合のみkill
    if (soundsequence != null)
    {
      // Killing the sequence keeps SE_90 from firing later when a skip happens before soundTime
      // has passed.
      soundsequence.Kill();
    }
    capsuleAnimation.Stop();
    // Sampling the clip at time 0 puts the capsule's transforms at the clip's first frame before
    // it is hidden.
    capsuleAnimation.clip.SampleAnimation(capsule.gameObject, 0);
    capsule.gameObject.SetActive(false);
    gameObject.SetActive(false);
    isPlaying = false;
  }

  private IEnumerator PlayAnimationExec()
  {
    isPlaying = true;
    capsule.gameObject.SetActive(true);

    //SEタイミンング用のSequence
    soundsequence = new Sequence();
    // With the default soundTime of 0.95, SE_90 plays 0.95 s after the capsule animation starts.
    soundsequence.AppendInterval(soundTime);
    soundsequence.AppendCallback(() =>
      Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_90));
    soundsequence.Play();

    capsuleAnimation.Play();
    while (capsuleAnimation.isPlaying)
    {
      yield return YieldInstructionCache.WaitForEndOfFrame;
    }
    yield return YieldInstructionCache.WaitForEndOfFrame;
    isPlaying = false;
  }
}
