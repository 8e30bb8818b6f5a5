/*
 * Loops a turn-indicator effect while the component is enabled. Each cycle resets the parts and
 * rotates the container from 0 to -90 degrees on z over 0.15s. It then moves every part to
 * (15,15,15) and back to zero twice, in 0.2s steps, so one cycle lasts 1.15s. OnEnable starts the
 * loop, and OnDisable stops it and kills tweens on the container.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
public class PlayerTurnAnimation : MonoBehaviour
{
    [SerializeField] private GameObject[] effectParts;
    [SerializeField] private GameObject effectContainer;

    //
    // method
    //
    public void OnEnable()
    {
        Setup();
        StartCoroutine( CoPlayAnimation());
    }
    public void OnDisable()
    {
        // Ends the running cycle so OnEnable starts a single fresh loop.
        StopAllCoroutines();
        // Killing tweens on the container transform stops a rotation that was still running when
        // the coroutine was stopped.
        HOTween.Kill(effectContainer.transform);
    }
    public void Setup()
    {
        for(int i=0;i<effectParts.Length;i++){
            effectParts[i].SetActive(true);
            effectParts[i].transform.localPosition = Vector3.zero;
        }
        effectContainer.transform.localRotation = Quaternion.Euler(0,0,0);
    }
    IEnumerator CoPlayAnimation()
    {
        while(enabled)
        {
            // Snapping the rotation back to zero each cycle makes every tween start from 0, not
            // from the -90 left by the previous cycle.
            Setup();
            yield return StartCoroutine(HOTween.To(effectContainer.transform, 0.15f, new TweenParms().Prop("localRotation",Quaternion.Euler(0,0,-90)).Ease(EaseType.EaseOutQuad)).WaitForCompletion());
            
            yield return new WaitForSeconds(0.2f);
            for(int i=0;i<effectParts.Length;i++){
                effectParts[i].transform.localPosition = Vector3.one*15;
            }
            yield return new WaitForSeconds(0.2f);
            for(int i=0;i<effectParts.Length;i++){
                effectParts[i].transform.localPosition =Vector3.zero;
            }
            yield return new WaitForSeconds(0.2f);
            for(int i=0;i<effectParts.Length;i++){
                effectParts[i].transform.localPosition = Vector3.one*15;
            }
            yield return new WaitForSeconds(0.2f);
            for(int i=0;i<effectParts.Length;i++){
                effectParts[i].transform.localPosition =Vector3.zero;
            }
            yield return new WaitForSeconds(0.2f);
        }
    }
}
