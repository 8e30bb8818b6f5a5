/*
 * Start hides the particle object; a later call to AnimationPlay activates it one frame after the
 * call, and the coroutine then waits 1.3 s without further action.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using System.Collections.Generic;

public class WafersPressBottomEffect : MonoBehaviour
{

    [SerializeField]
    private ParticleSystem wafersParticle;

    private void OnEnable()
    {
    }

    private void Awake()
    {
    }

    private void Start()
    {
        AnimationInit();
    }

    private void AnimationInit()
    {
        wafersParticle.gameObject.SetActive(false);
    }

    public void AnimationPlay()
    {
        StartCoroutine(coRouteAnimation());
    }

    private IEnumerator coRouteAnimation()
    {
        // Activation happens one frame after AnimationPlay is called.
        yield return null;

        wafersParticle.gameObject.SetActive(true);

        yield return new WaitForSeconds(1.3f);
    }

}
