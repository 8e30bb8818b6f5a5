/*
 * Forwards Clear, Play and Stop to the assigned particle system.
 */
using UnityEngine;

public class MadWave : Beltelio.Scene.BaseScript {
    [SerializeField]
    private ParticleSystem wave;

    public void Clear() {
        wave.Clear();
    }
    public void Play() {
        wave.Play();
    }
    public void Stop() {
        wave.Stop();
    }
}
