/*
 * Turns on a set of particle objects for a forward animation, either together or one by one with a
 * fixed delay. Afterwards it leaves them active or turns them off according to
 * isStayAfterFinished. The reverse animation, its reset and its skip do nothing.
 */
using System.Collections;
using UnityEngine;

class ParticleAnimation : AbstractAnimatedObject
{
    [SerializeField]
    GameObject[] particles;

    [SerializeField]
    bool isStayAfterFinished = true;

    [SerializeField]
    bool isAllPlayedTogether = true;

    [SerializeField]
    float delayBetweenParticlePlay = 0.1f;

    float DelayBetweenParticlePlay
    {
        get
        {
            return isAllPlayedTogether ? 0f : delayBetweenParticlePlay;
        }
    }

    override protected IEnumerator AnimateForwardCoroutineImplementation()
    {
        foreach (var go in particles)
        {
            go.SetActive(true);
            // Even with a zero delay, each object still yields on a WaitForSeconds before the next
            // one is turned on.
            yield return new WaitForSeconds(DelayBetweenParticlePlay);
        }
        // Applies the final state, so with isStayAfterFinished off the particles are switched off
        // right after the last one starts.
        SkipForward();
    }

    override protected IEnumerator AnimateReverseCoroutineImplementation()
    {
        yield break;
    }

    override protected void ResetForward()
    {
        if (particles == null) return;
        particles.ForEach(go => go.SetActive(false));
    }

    override protected void ResetReverse()
    {
    }

    override protected void SkipForward()
    {
        if (particles == null) return;
        particles.ForEach(go => go.SetActive(isStayAfterFinished));
    }

    override protected void SkipReverse()
    {
    }
}
