/*
 * Each time the object is enabled, waits one frame and then plays the main Animation component
 * twice back to back. At the end of each frame it checks whether the current run has stopped
 * before starting the next.
 */
using System.Collections;
using UnityEngine;

public class SkillHellsSymphony : MonoBehaviour
{
    [SerializeField]
    GameObject mainAnim;

    void OnEnable()
    {
        AnimationPlay();
    }

    void AnimationPlay()
    {
        StartCoroutine(coRouteAnimation());
    }

    IEnumerator coRouteAnimation()
    {
        yield return null;
        mainAnim.GetComponent<Animation>().Play();
        while (mainAnim.GetComponent<Animation>().isPlaying)
        {
            yield return YieldInstructionCache.WaitForEndOfFrame;
        }
        mainAnim.GetComponent<Animation>().Play();
        while (mainAnim.GetComponent<Animation>().isPlaying)
        {
            yield return YieldInstructionCache.WaitForEndOfFrame;
        }
    }
}
