/*
 * Runs a timed feather, fire and wind sequence each time the object is enabled. AnimationPlay
 * hides every part, stops the previous main sequence held in _coAnimationPlay and starts a new
 * one. That sequence launches CoWind and later CoBurst as separate coroutines that it does not
 * track. Feather shows at once and fire at 1.3 seconds. At 2.7 seconds the winds are hidden,
 * bursts start and both particle systems stop, and 0.1 seconds later they are deactivated.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

public class FeatherAnimation : MonoBehaviour
{
  #region SERIALIZABLE
  [SerializeField]
  ParticleSystem _feather;

  [SerializeField]
  ParticleSystem _fire;

  [SerializeField]
  ColorObject[] _winds;

  [SerializeField]
  GameObject[] _bursts;
  #endregion SERIALIZABLE
  #region PUBLIC
  #endregion PUBLIC

  #region PROTECTED
  #endregion PROTECTED

  #region PRIVATE
  /// <summary>
  /// Holds the running main sequence so that a new AnimationPlay can stop it first.
  /// </summary>
  IEnumerator _coAnimationPlay;
  #endregion PRIVATE

  // Use this for initialization
  void OnEnable()
  {
    AnimationPlay();
  }
  void AnimationPlay()
  {
    _feather.gameObject.SetActive(false);
    _fire.gameObject.SetActive(false);

    foreach (ColorObject _wind in _winds)
    {
      _wind.gameObject.SetActive(false);
      _wind.alpha = 0;
    }

    foreach (GameObject _burst in _bursts)
    {
      _burst.SetActive(false);
    }

    // animation
    if (_coAnimationPlay != null)
    {
      StopCoroutine(_coAnimationPlay);
    }
    _coAnimationPlay = coRouteAnimation();
    StartCoroutine(_coAnimationPlay);
  }

  IEnumerator coRouteAnimation()
  {
    StartCoroutine(CoWind());

    _feather.gameObject.SetActive(true);
    yield return new WaitForSeconds(1.3f);

    _fire.gameObject.SetActive(true);
    yield return new WaitForSeconds(1.4f);

    // disappear
    foreach (ColorObject _wind in _winds)
    {
      _wind.gameObject.SetActive(false);
    }
    StartCoroutine(CoBurst());
    _fire.Stop();
    _feather.Stop();
    yield return new WaitForSeconds(0.1f);
    _fire.gameObject.SetActive(false);
    _feather.gameObject.SetActive(false);
  }


  IEnumerator CoWind()
  {
    for (var i = 0; i < _winds.Length; i++)
    {
      _winds[i].gameObject.SetActive(true);
      _winds[i].ChangeAlpha(1, 0.1f);
      // With 5 winds the last one appears 0.12 seconds after the first, and each fades in over
      // 0.1.
      yield return new WaitForSeconds(0.03f);
    }
  }
  IEnumerator CoBurst()
  {
    foreach (GameObject _burst in _bursts)
    {
      _burst.SetActive(true);
      // Bursts stay active after the sequence ends, and only the next AnimationPlay hides them
      // again.
      yield return new WaitForSeconds(0.03f);
    }
  }

} // FeatherAnimation
