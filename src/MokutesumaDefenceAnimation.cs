/*
 * Plays a light flash and fire burst once, from Start. AnimationInit hides both and sets the light
 * to scale 1 and alpha 1, and the coroutine shows them a frame later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

public class MokutesumaDefenceAnimation : MonoBehaviour
{
  #region SERIALIZABLE
  [SerializeField]
  ColorObject _light;

  [SerializeField]
  ParticleSystem _fireBurst;

  #endregion SERIALIZABLE
  #region PUBLIC
  #endregion PUBLIC

  #region PROTECTED
  #endregion PROTECTED

  #region PRIVATE
  #endregion PRIVATE

  // Use this for initialization
  void OnEnable()
  {
  }
  void Awake()
  {
  }
  void Start()
  {
    AnimationInit();
    AnimationPlay();
  }

  void AnimationInit()
  {
    _fireBurst.gameObject.SetActive(false);

    _light.gameObject.SetActive(false);
    _light.transform.localScale = Vector3.one;
    _light.alpha = 1;
  }
  /// <summary>
  /// Public replays skip AnimationInit, so the light starts from where the last run left it, for
  /// example at scale 10 and faded out.
  /// </summary>
  public void AnimationPlay()
  {
    StartCoroutine(coRouteAnimation());
  }
  IEnumerator coRouteAnimation()
  {
    yield return null;
    _fireBurst.gameObject.SetActive(true);

    _light.gameObject.SetActive(true);

    HOTween.To(_light.transform, 0.2f, new TweenParms().Prop("localScale", new Vector3(10f, 10f, 1f)).Ease(EaseType.EaseOutCubic));
    // The 0.3-second fade outlasts the 0.2-second growth, so the light is still partly visible at
    // full size.
    _light.ChangeAlpha(0, 0.3f);
    yield return new WaitForSeconds(1.3f);
  }

} // MokutesumaDefenceAnimation
