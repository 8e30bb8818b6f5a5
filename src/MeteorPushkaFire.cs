/*
 * Drives the fire particles: a trail switched on and off on its own, and four wrap systems fired
 * together. Reset stops and empties all five systems.
 */
using System.Collections;
using UnityEngine;

public class MeteorPushkaFire : global::Beltelio.Scene.BaseScript
{
    [SerializeField]
    private ParticleSystem fireTrail;

    [SerializeField]
    private ParticleSystem backFireWrap;

    [SerializeField]
    private ParticleSystem frontMiddleFireWrap;

    [SerializeField]
    private ParticleSystem frontLeftFireWrap;

    [SerializeField]
    private ParticleSystem frontRightFireWrap;

    public void Reset()
    {
        this.fireTrail.Stop();
        this.fireTrail.Clear();

        this.backFireWrap.Stop();
        this.backFireWrap.Clear();

        this.frontMiddleFireWrap.Stop();
        this.frontMiddleFireWrap.Clear();

        this.frontLeftFireWrap.Stop();
        this.frontLeftFireWrap.Clear();

        this.frontRightFireWrap.Stop();
        this.frontRightFireWrap.Clear();
    }

    public void FireTrailOn()
    {
        // Clearing before Play restarts the trail from an empty system, with no particles left
        // over from an earlier run.
        this.fireTrail.Clear();
        this.fireTrail.Play();
    }

    public void FireTrailOff()
    {
        this.fireTrail.Stop();
        this.fireTrail.Clear();
    }

    public void FireWrap(System.Action onFinish)
    {
        // Returns at once; the caller learns the wrap is done only through onFinish.
        StartCoroutine(FireWrapCoroutine(onFinish));
    }

    private IEnumerator FireWrapCoroutine(System.Action onFinish)
    {
        this.backFireWrap.Clear();
        this.backFireWrap.Play();
        this.frontMiddleFireWrap.Clear();
        this.frontMiddleFireWrap.Play();
        this.frontLeftFireWrap.Clear();
        this.frontLeftFireWrap.Play();
        this.frontRightFireWrap.Clear();
        this.frontRightFireWrap.Play();
        // onFinish runs after 0.4 fixed-step seconds whether or not the particles have finished,
        // and it must not be null because it is invoked directly.
        yield return this.WaitForFixedSeconds(0.4f);
        onFinish();
    }
}
