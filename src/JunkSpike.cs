/*
 * Plays a one-shot spike burst on each enable. The spike starts at 0.65 scale and jumps to 1.4 in
 * 0.07 s. After 0.25 s it fades over 0.17 s, and at 0.55 s its own GameObject is deactivated.
 */
using System.Collections.Generic;
using System.Collections;
using Holoville.HOTween;
using UnityEngine;

public class JunkSpike : MonoBehaviour
{
    [SerializeField]
    ColorObject Spike;
   
    void OnEnable()
    {
        AnimationPlay();
    }

    public void AnimationPlay()
    {
        Spike.gameObject.SetActive(false);
        Spike.gameObject.transform.localScale = new Vector3(0.65f, 0.65f, 1f);
        Spike.alpha = 0f;

        StartCoroutine(coRouteAnimation());
    }

    IEnumerator coRouteAnimation()
    {
        yield return null;
        Spike.gameObject.SetActive(true);
        Spike.alpha = 1f;
        HOTween.To(Spike.transform, 0.07f, new TweenParms().Prop("localScale", new Vector3(1.4f, 1.4f, 1f)).Ease(EaseType.EaseOutQuint));
        yield return new WaitForSeconds(0.25f);
        Spike.ChangeAlpha(0f, 0.17f);
        yield return new WaitForSeconds(0.3f);
        // Deactivating the host means the next activation replays the burst through OnEnable.
        gameObject.SetActive(false);
    }


}
