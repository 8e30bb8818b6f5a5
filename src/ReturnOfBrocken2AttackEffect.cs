/*
 * Drives a flame particle effect through the forward and reverse hooks of AbstractAnimatedObject.
 * Playing or skipping forward shows and restarts the effect. Resetting forward stops, clears and
 * hides it. The reverse hooks do nothing.
 */
using System.Collections;
using UnityEngine;

public class ReturnOfBrocken2AttackEffect : AbstractAnimatedObject
{
    [SerializeField] private ParticleSystem flameEffect;

    protected override IEnumerator AnimateForwardCoroutineImplementation()
    {
        StartParticleSystem(flameEffect);
        // The forward coroutine ends one fixed update after the particles start, not when they
        // finish.
        yield return YieldInstructionCache.WaitForFixedUpdate;
    }

    protected override IEnumerator AnimateReverseCoroutineImplementation()
    {
        yield break;
    }

    protected override void ResetForward()
    {
        StopParticleSystem(flameEffect);
    }

    protected override void ResetReverse()
    {
    }

    protected override void SkipForward()
    {
        StartParticleSystem(flameEffect);
    }

    protected override void SkipReverse()
    {
    }

    private void StopParticleSystem(ParticleSystem particleSystem)
    {
        particleSystem.Stop();
        particleSystem.Clear();
        particleSystem.gameObject.SetActive(false);
    }

    private void StartParticleSystem(ParticleSystem particleSystem)
    {
        // The object is activated before Play, and cleared first so particles left from an earlier
        // run do not show.
        particleSystem.gameObject.SetActive(true);
        particleSystem.Clear();
        particleSystem.Play();
    }
}
