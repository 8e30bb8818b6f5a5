/*
 * Each time the object is enabled, the beam is hidden. One frame later it is shown with its
 * Animation component's default clip playing, and after one second ChangeAlpha takes it toward 0
 * over 0.3.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

public class BoneClashCross : MonoBehaviour
{
  #region SERIALIZABLE
  [SerializeField]
  ColorObject beamBase;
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
    beamBase.gameObject.SetActive(false);

    StartCoroutine(coRouteAnimation());
  }

  IEnumerator coRouteAnimation()
  {
    yield return null;
    beamBase.gameObject.SetActive(true);

    beamBase.gameObject.GetComponent<Animation>().Play();

    yield return new WaitForSeconds(1f);
    beamBase.ChangeAlpha(0, 0.3f);
  }
} // BoneClashCross
