/*
 * Plays a two-stage explosion: two bomb sprites expand one after another and fade, a fire particle
 * system is switched on, and the whole object deactivates at the end. Init and BombAnimationPlay
 * apply the same hidden, zero-scale, transparent state, so each play restarts from scratch.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Beltelio.Scene;
using Holoville.HOTween;

public class MeteorFallExplosion : BaseScript
{   
    [SerializeField]
    ColorObject bomb1;
    [SerializeField]
    ColorObject bomb2;
    [SerializeField]
    ParticleSystem Fire;

    public override void Init()
    {
        base.Init();

        bomb1.gameObject.SetActive(false);
        bomb1.gameObject.transform.localScale = new Vector3(0,0,1);
        bomb1.alpha = 0;

       
        bomb2.gameObject.SetActive(false);
        bomb2.gameObject.transform.localScale = new Vector3(0, 0, 1);
        bomb2.alpha = 0;

        Fire.gameObject.SetActive(false);
        Fire.Clear();
    }

    public IEnumerator BombAnimationPlay()
    {
        bomb1.gameObject.SetActive(false);
        bomb1.gameObject.transform.localScale = new Vector3(0, 0, 1);
        bomb1.alpha = 0;

        bomb2.gameObject.SetActive(false);
        bomb2.gameObject.transform.localScale = new Vector3(0, 0, 1);
        bomb2.alpha = 0;

        Fire.gameObject.SetActive(false);
        Fire.Clear();

        yield return BombAnimationPlayExec();
    }

    private IEnumerator BombAnimationPlayExec()
    {
        // Waits one frame after the reset before anything is shown.
        yield return null;

        Fire.gameObject.SetActive(true);
        bomb1.gameObject.SetActive(true);
        bomb1.alpha = 1.0f;
        // Timeline from here: bomb1 grows at 0 s, bomb2 at 0.2 s, bomb1 fades at 0.4 s, bomb2 at
        // 0.6 s, and the object turns off at 0.8 s. Each bomb's scale goes from (0,0,1) to 2.5 on
        // x and y over 0.4 s.
        HOTween.To(bomb1.transform, 0.4f,
        new TweenParms()
            .Prop("localScale", new Vector3(2.5f, 2.5f, 1f))
            .Ease(EaseType.EaseOutQuart));
        yield return new WaitForSeconds(0.2f);

        bomb2.gameObject.SetActive(true);
        bomb2.alpha = 1.0f;
        HOTween.To(bomb2.transform, 0.4f,
        new TweenParms()
            .Prop("localScale", new Vector3(2.5f, 2.5f, 1f))
            .Ease(EaseType.EaseOutQuart));
        yield return new WaitForSeconds(0.2f);

        bomb1.ChangeAlpha(0, 0.2f);
        yield return new WaitForSeconds(0.2f);

        bomb2.ChangeAlpha(0, 0.2f);
        yield return new WaitForSeconds(0.2f);

        // Turning the object off also stops this coroutine, so this has to be the last step.
        gameObject.SetActive(false);
    }
}
