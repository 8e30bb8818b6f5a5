/*
 * A fireball effect built from a colour object and five particle systems. Init hides and stops
 * everything; Appear fades the body in over 0.2 seconds and starts the glow and the trail. Explode
 * hides the trail and body, plays the burst and spark, runs the explodeAction callback, then waits
 * 0.1 seconds.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using Beltelio.Scene;

public class FireBallManager : BaseScript
{
    [SerializeField]
    private ColorObject  mainColorObj;
    [SerializeField]
    private ParticleSystem fireTrail;
    [SerializeField]
    private ParticleSystem fireBack;
    [SerializeField]
    private ParticleSystem fireFront;
    [SerializeField]
    private ParticleSystem explosionBurst;
    [SerializeField]
    private ParticleSystem explosionSpark;

    ChrStatus target;

    #region プロパティ

    public ChrStatus Target
    {
        set{
            this.target = value;
        }
    }

    /// <summary>
    /// Only this class can read the callback; callers set it before Explode so that their own work
    /// runs in the same step that starts the burst.
    /// </summary>
    public Action explodeAction
    {
        private get;
        set;
    }

	#endregion

    public override void Init()
	{
		base.Init();

        mainColorObj.alpha = 0f;
        // Stop alone leaves live particles on screen, so each system is also cleared to start
        // again from nothing.
        fireBack.Stop();
        fireBack.Clear();
        fireFront.Stop();
        fireFront.Clear();
        explosionBurst.Stop();
        explosionBurst.Clear();
        explosionSpark.Stop();
        explosionSpark.Clear();
        StopTail();
	}

    public Coroutine Appear()
    {
        return StartCoroutine(Appear_Inner());
    }

    IEnumerator Appear_Inner()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        fireBack.Play();
        fireFront.Play();
        mainColorObj.ChangeAlpha(1f, 0.2f);
        StartTail();
    }

    public void StartTail()
    {
        fireTrail.Play();
    }

    public void StopTail()
    {
        fireTrail.Stop();
        fireTrail.Clear();
    }

    public Coroutine Explode()
    {
        return StartCoroutine(Explode_Inner());
    }

    public IEnumerator Explode_Inner()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        StopTail();
        mainColorObj.ChangeAlpha(0f, 0.1f);
        explosionBurst.Play();
        explosionSpark.Play();
        fireBack.Stop();
        fireFront.Stop();

        // ここで爆発
        explodeAction.Call();

        yield return this.WaitForFixedSeconds(0.1f);
    }
}
