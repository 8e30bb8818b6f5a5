/*
 * Restarts or stops a blood-splatter particle system. Both methods clear existing particles, so a
 * new splatter starts with none left over from the previous one.
 */
using Beltelio;
using Beltelio.Scene;
using UnityEngine;

public class ReturnOfBrocken2BloodEffect : BaseScript
{
    [SerializeField] private ParticleSystem bloodSplatter;

    public void ClearSplatter()
    {
        bloodSplatter.Stop();
        bloodSplatter.Clear();
    }

    public void ShowSplatter()
    {
        bloodSplatter.Clear();
        bloodSplatter.Play();
    }
}
