/*
 * On enable, a spotlight squashed to zero height unfolds to full size in 0.1 s after a 0.3 s wait.
 * It holds for 0.8 s, then fades over 0.2 s and stays active at alpha 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Beltelio;

public class KKDSpotLightPvP : MonoBehaviour
{
    [SerializeField]
    ColorObject SpotLight;

    void OnEnable()
    {
        AnimationPlay();
    }

    public void AnimationPlay()
    {
        SpotLight.alpha = 1f;
        // A zero y scale makes the tween open the light vertically.
        SpotLight.gameObject.transform.localScale = new Vector3(1f, 0f, 1f);

        StartCoroutine(coRouteSpotAnimation());
    }

    IEnumerator coRouteSpotAnimation()
    {
        yield return new WaitForSeconds(0.3f);
        SpotLight.gameObject.SetActive(true);
        HOTween.To(SpotLight.gameObject.transform, 0.1f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutCubic));
        yield return new WaitForSeconds(0.8f);
        SpotLight.ChangeAlpha(0f, 0.2f);
    }

}
