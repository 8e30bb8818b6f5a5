/*
 * Replays a skill animation each time the object is enabled. It stops the main Animation, hides
 * the cut line and both fire particle systems and clears their particles. A coroutine then plays
 * the animation a frame later and, after a further short wait, plays it again and shows the cut
 * line and fire.
 */
using UnityEngine;
using System.Collections;

public class SkillRedRainOfBerlinJade : MonoBehaviour {
  [SerializeField]
  GameObject mainAnim;

  [SerializeField]
  GameObject cutLine;

  [SerializeField]
  ParticleSystem fireBase;

  [SerializeField]
  ParticleSystem fireCore;

  void OnEnable() {
    this.AnimationPlay();
  }

  void AnimationPlay() {
    mainAnim.GetComponent<Animation>().Stop();
    cutLine.gameObject.SetActive(false);

    fireBase.gameObject.SetActive(false);
    fireBase.Clear();
    fireCore.gameObject.SetActive(false);
    fireCore.Clear();

    this.StartCoroutine(this.coRouteAnimation());
  }

  IEnumerator coRouteAnimation() {
    yield return null;
    mainAnim.GetComponent<Animation>().Play();

    // NGUIを復帰させるwww
    yield return new WaitForSeconds(0.001f);

    this.cutLine.gameObject.SetActive(true);
    this.mainAnim.GetComponent<Animation>().Play();

    this.fireBase.gameObject.SetActive(true);
    this.fireCore.gameObject.SetActive(true);
  }
}
