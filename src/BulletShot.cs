/*
 * On every enable the bullet particle system is hidden and cleared, then one frame later shown and
 * played together with sound effect SE_117.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

public class BulletShot : MonoBehaviour
{
  #region SERIALIZABLE
  [SerializeField]
  ParticleSystem bullet;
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
    bullet.gameObject.SetActive(false);

    // Clearing removes particles left from an earlier run, so the next Play starts empty.
    bullet.Clear();

    StartCoroutine(coRouteAnimation());
  }

  IEnumerator coRouteAnimation()
  {
    yield return null;
    bullet.gameObject.SetActive(true);
    bullet.Play();
    // cannon call key
    Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_117);
  }
}
