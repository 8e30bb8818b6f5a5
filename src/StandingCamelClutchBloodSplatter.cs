/*
 * Starts or clears one blood splatter particle system, emptying it in both cases so no earlier
 * particles stay on screen.
 */
using UnityEngine;

public class StandingCamelClutchBloodSplatter : global::Beltelio.Scene.BaseScript
{
    [SerializeField]
    private ParticleSystem bloodSplatter;

    public void ClearSplatter()
    {
        this.bloodSplatter.Stop();
        this.bloodSplatter.Clear();
    }

    public void ShowSplatter()
    {
        this.bloodSplatter.Clear();
        this.bloodSplatter.Play();
    }
}
