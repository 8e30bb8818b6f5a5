/*
 * On every enable the beam is hidden at zero scale and its particles cleared. A frame later the
 * beam grows to unit scale over 0.2 seconds, and particles start 0.06 seconds after that. After
 * 0.5 seconds more, the beam squeezes to zero width.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

public class RollingWater : MonoBehaviour
{
  #region SERIALIZABLE
  [SerializeField]
  GameObject beamBase;

  [SerializeField]
  ParticleSystem beamParticle;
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
    AnimationPlay();
  }
  void AnimationPlay()
  {
    beamBase.SetActive(false);
    beamBase.transform.localScale = Vector3.zero;

    beamParticle.gameObject.SetActive(false);

    beamParticle.Clear();

    StartCoroutine(coRouteAnimation());
  }

  IEnumerator coRouteAnimation()
  {
    yield return null;

    beamBase.SetActive(true);

    HOTween.To(beamBase.transform, 0.2f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutCubic));
    yield return new WaitForSeconds(0.06f);

    beamParticle.gameObject.SetActive(true);
    beamParticle.Play();
    // laser beam

    // 照射終了までの時間
    yield return new WaitForSeconds(0.5f);

    HOTween.To(beamBase.transform, 0.1f, new TweenParms().Prop("localScale", new Vector3(0f, 1f, 1f)).Ease(EaseType.EaseOutCubic));


    // The particles are switched off at the moment the 0.1-second squeeze begins, not after it,
    // and the beam object stays active at zero width.
    beamParticle.gameObject.SetActive(false);
  }
}
