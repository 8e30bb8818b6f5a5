/*
 * Replays the weapon gacha grade stars. On each enable, every star, hit effect and shine particle
 * system is hidden and cleared. After one frame they are switched back on one index at a time,
 * 0.08 s apart.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 武器ガチャ結果演出
/// </summary>
public class GachaGradeAnimation : MonoBehaviour
{
  [SerializeField] private GameObject[] stars;
  [SerializeField] private AirBurstEffect[] hitEffects;
  [SerializeField] private ParticleSystem[] shineExplosions;

  private void OnEnable()
  {
    //遅延させたくないのでコール時に初期化を行う
    AnimationPlay();
  }

  /// <summary>
  /// アニメーションさせます
  /// </summary>
  private void AnimationPlay()
  {
    // stars.Length bounds all three arrays, so hitEffects and shineExplosions need at least as
    // many entries as stars.
    for (int i = 0; i < stars.Length; i++)
    {
      //初期化
      stars[i].SetActive(false);
      hitEffects[i].gameObject.SetActive(false);
      shineExplosions[i].gameObject.SetActive(false);
      shineExplosions[i].Clear();
    }
    StartCoroutine(coRouteAnimation());
  }

  /// <summary>
  /// ループ再生
  /// </summary>
  /// <returns></returns>
  private IEnumerator coRouteAnimation()
  {
    yield return null;
    for (int i = 0; i < stars.Length; i++)
    {
      stars[i].SetActive(true);
      stars[i].GetComponent<Animation>().Play();
      hitEffects[i].gameObject.SetActive(true);
      shineExplosions[i].gameObject.SetActive(true);
      shineExplosions[i].Play();
      // With five stars, the last one starts 0.32 s after the first.
      yield return new WaitForSeconds(0.08f);
    }
  }
}
