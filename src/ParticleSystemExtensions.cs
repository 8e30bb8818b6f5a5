/*
 * Stops a particle system, then clears its existing particles.
 */
using UnityEngine;

public static class ParticleSystemExtensions
{
    public static void StopAndClear(this ParticleSystem _obj)
    {
        _obj.Stop ();
        _obj.Clear ();
    }
}
