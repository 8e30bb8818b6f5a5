/*
 * Plays a beam effect each time the object is enabled. Every part is hidden first. After one frame
 * the base animation starts, 0.06 s later the back layer and the particles join, and 1 s after
 * that those two are hidden again while the base stays active.
 */
using System.Collections;
using UnityEngine;

public class PowerUpRainbowShower : MonoBehaviour
{
    [SerializeField] private GameObject beamBase;
    [SerializeField] private GameObject beamBack;
    [SerializeField] private ParticleSystem beamParticle;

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
        yield return null;
        beamBase.SetActive(true);
        beamBase.GetComponent<Animation>().Play();
        yield return new WaitForSeconds(0.06f);
        beamBack.SetActive(true);
        beamBack.GetComponent<Animation>().Play();
        beamParticle.gameObject.SetActive(true);
        beamParticle.Play();
        yield return new WaitForSeconds(1.0f);
        beamParticle.gameObject.SetActive(false);
        beamBack.SetActive(false);
    }
}
