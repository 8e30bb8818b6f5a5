/*
 * Replays a beam on every enable, starting with all parts hidden and particles cleared. A frame
 * later the base plays its Animation clip, and 0.06 seconds after that the back and particles
 * start. One second later the back and particles are turned off while the base stays visible.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

public class SolarEnergyHeat : MonoBehaviour
{
  #region SERIALIZABLE
  [SerializeField]
  GameObject beamBase;

  [SerializeField]
  GameObject beamBack;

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

    beamBack.SetActive(false);

    beamParticle.gameObject.SetActive(false);

    beamParticle.Clear();

    StartCoroutine(coRouteAnimation());
  }

  IEnumerator coRouteAnimation()
  {
    // Waiting one frame keeps the hidden state for a frame before the beam appears.
    yield return null;
    beamBase.SetActive(true);
    beamBase.GetComponent<Animation>().Play();
    yield return new WaitForSeconds(0.06f);

    beamBack.SetActive(true);
    beamBack.GetComponent<Animation>().Play();
    // laser beam
    beamParticle.gameObject.SetActive(true);
    beamParticle.Play();
    // 照射終了までの時間
    yield return new WaitForSeconds(1f);
    beamParticle.gameObject.SetActive(false);
    beamBack.SetActive(false);
  }
} // SolarEnergyHeat
