/*
 * Drives two alpha values, alphaA and alphaB, that cross-fade back and forth for other code to
 * read. StartToggle resets them and restarts the loop, and StopToggle ends the coroutine and kills
 * this object's tweens. The shared instance comes from SingletonComponentContainer.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Beltelio.Scene;

public class SortParameterToggleManager : BaseScript
{
    public static SortParameterToggleManager instance
    {
        get
        {
            return SingletonComponentContainer.GetInstance<SortParameterToggleManager>();
        }
    }
    public float alphaA { get; set; }
    public float alphaB { get; set; }

    public void StartToggle()
    {
        StopToggle();
        // Started by name so that StopCoroutine with the same name can end it; StopToggle runs
        // first, so only one loop exists at a time.
        StartCoroutine("StartToggleExec");
    }

    public void StopToggle()
    {
        StopCoroutine("StartToggleExec");
        // Killing tweens on this object stops a fade that is in progress, so the alphas stop
        // changing at once.
        HOTween.Kill(this);
    }

    IEnumerator StartToggleExec()
    {
        alphaA = 1.0f;
        alphaB = 0f;
        // Timeline: A is 1 and B is 0 for 3 s. At 3 s, a 0.5 s fade to A 0 and B 1 starts, and at
        // 6 s another fade back starts, so the cycle repeats every 6 s.
        while(true)
        {
            yield return new WaitForSeconds(3.0f);

            HOTween.To(this, 0.5f, new TweenParms()
                       .Prop("alphaA", 0.0f)
                       .UpdateType(UpdateType.LateUpdate));
            HOTween.To(this, 0.5f, new TweenParms()
                       .Prop("alphaB", 1.0f)
                       .UpdateType(UpdateType.LateUpdate));

            yield return new WaitForSeconds(3.0f);

            HOTween.To(this, 0.5f, new TweenParms()
                       .Prop("alphaA", 1.0f)
                       .UpdateType(UpdateType.LateUpdate));
            HOTween.To(this, 0.5f, new TweenParms()
                       .Prop("alphaB", 0.0f)
                       .UpdateType(UpdateType.LateUpdate));
        }
    }
}
